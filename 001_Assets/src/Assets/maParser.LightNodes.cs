using UnityEngine;
using System;
using System.Collections;

public partial class maParser {
	//-- one light of the Maya file: its transform's name, then what the
	//   attributes set under it (the light shape's among them) say
	//      createNode transform -n "aLavaLight0";
	//      createNode pointLight -n "aLavaLightShape0" -p "aLavaLight0";
	//          setAttr ".cl" -type "float3" 1 0.5 0 ;
	//          setAttr ".range" 3.3;
	protected class maNode {
		public string name;
		public Color color = Color.white;	//-- Maya's and Unity's default light colour
		public float range = 10.0f;			//-- Unity's default light range
		
		public maNode(string _name) {
			name = _name;
		}
	}
	
	//-- walks the tokens: each "createNode transform -n" starts a node, an
	//   ".attr" string names what the numbers after it are
	protected void Parse() {
		nodeList = new ArrayList();
		maNode node = null;
		string attr = "";
		int n = 0;
		
		ComputeNextNode();
		while(token != TokenEnum.T_END) {
			if(token == TokenEnum.T_CREATENODE) {
				// Reset first, so attributes after a createNode without a -n "name" are dropped
				// instead of landing on the previous node.
				node = null;
				attr = "";
				ComputeNextNode();
				if(token != TokenEnum.T_OPTION || optionType != OptionTypeEnum.O_NAME) {
					// continue skips the ComputeNextNode at the bottom, so the token just read is
					// handled again as the loop's current token.
					continue;
				}
				ComputeNextNode();
				if(token != TokenEnum.T_STRINGLITERAL) {
					continue;
				}
				node = new maNode(sVal);
				nodeList.Add(node);
			} else if(token == TokenEnum.T_OPTION) {
				attr = "";
			} else if(token == TokenEnum.T_STRINGLITERAL) {
				//-- attribute names start with a dot, type names ("float3") don't
				if(sVal.StartsWith(".")) {
					attr = sVal;
					// n counts the numbers since the attribute name: 0, 1 and 2 are r, g and b for
					// ".cl"; only the first counts for ".range".
					n = 0;
				}
			} else if(token == TokenEnum.T_NUMBERLITERAL && node != null) {
				if(attr == ".cl") {
					// With ".cl" and numbers 1 0.5 0, n goes 0, 1, 2 and the colour becomes (1,
					// 0.5, 0), alpha left at 1 from white.
					if(n == 0) { node.color.r = fVal; }
					if(n == 1) { node.color.g = fVal; }
					if(n == 2) { node.color.b = fVal; }
				} else if(attr == ".range" && n == 0) {
					node.range = fVal;
				}
				n++;
			}
			ComputeNextNode();
		}
	}
	
	//-- the colour and range of the named light; false when the file has no such light
	public bool GetData(string name, out Color color, out float range) {
		// Linear search; the first node with the name wins, so a repeated name gives the earlier
		// node's values.
		for(i = 0; i < nodeList.Count; i++) {
			maNode node = (maNode)nodeList[i];
			if(node.name == name) {
				color = node.color;
				range = node.range;
				return true;
			}
		}
		// Same values as a fresh maNode, so a miss reads like a light with nothing set.
		color = Color.white;
		range = 10.0f;
		return false;
	}
}

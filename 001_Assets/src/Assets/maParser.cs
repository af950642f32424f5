/*
 * This is a tokenizer for text laid out like a .ma scene file. The constructor stores the text and
 * calls Parse. ComputeNextNode advances idx to the next token, leaving its kind in token and its
 * value in sVal or fVal. Anything that is not an end marker, "createNode transform", -n, a quoted
 * string or a number is skipped one character at a time.
 */
using UnityEngine;
using System;
using System.Collections;

public partial class maParser {
	protected string s;
	protected int idx;
	protected TokenEnum token;
	protected float fVal;
	protected string sVal;
	protected OptionTypeEnum optionType;
	protected ArrayList nodeList;
	protected int i;
	
	public maParser(string _s) {
		s = _s;
		idx = 0;
		Parse();
	}
	
	protected void ComputeNextNode() {
		for(;;) {
			if(EatWS()) {
				token = TokenEnum.T_END;
				break;
			}

			//-- end of file
			//      End of fileName.ma
			if(string.CompareOrdinal(s, idx, "End of", 0, 6) == 0) {
				token = TokenEnum.T_END;
				break;
			//-- check for the "createNode transform"
			} else if(string.CompareOrdinal(s, idx, "createNode transform", 0, 20) == 0) {
				token = TokenEnum.T_CREATENODE;
				idx += 20;
				break;

			//-- check for 'option -n'
			//	createNode transform -n "nodeName";
			} else if(string.CompareOrdinal(s, idx, "-n", 0, 2) == 0) {
				token = TokenEnum.T_OPTION;
				idx += 2;
				optionType = OptionTypeEnum.O_NAME;
				break;
				
			//-- check for a "string" literal
			} else if(s.Substring(idx, 1) == "\"")  {
				// Escapes are not handled, and an unterminated string runs to the end of the text,
				// after which the next call returns T_END.
				idx++;
				sVal = "";
				
				while(idx < s.Length && s.Substring(idx, 1) != "\"") {
					sVal += s[idx++];
				}
				idx++;
				
				token = TokenEnum.T_STRINGLITERAL;
				break;
				
			//-- check for a 1.234 or -1 number literal
			//      1.234
			//     -1.234
			} else if((s[idx] >= '0' && s[idx] <= '9') || (s[idx] == '-' && idx + 1 < s.Length && s[idx + 1] >= '0' && s[idx + 1] <= '9')) {
				sVal = "";
				
				while(idx < s.Length && ((s[idx] >= '0' && s[idx] <= '9') || s[idx] == '-' || s[idx] == '.')) {
					sVal += s[idx++];
				}
				
				token = TokenEnum.T_NUMBERLITERAL;
				fVal = Convert.ToSingle(sVal, System.Globalization.CultureInfo.InvariantCulture);
				break;
				
			//-- increment on anything thats unknown
			} else {
				idx++;
			}
		}
	}
	
	protected enum TokenEnum {
		T_CREATENODE,
		T_STRINGLITERAL,
		T_NUMBERLITERAL,
		T_OPTION,
		T_END
	};
	
	protected enum OptionTypeEnum {
		O_NAME
	};
	
	/// <summary>
	/// This returns true once idx reaches the end of the text, which ComputeNextNode turns into
	/// T_END.
	/// </summary>
	protected bool EatWS() {
		for(;;) {
			if(idx >= s.Length) { return true; }
			if(s[idx] == ' ')  { idx++; }
			else if(s[idx] == '\n') { idx++; }
			else if(s[idx] == '\r') { idx++; }
			else if(s[idx] == '\t') { idx++; }
			else { return false; }
		}
	}
}

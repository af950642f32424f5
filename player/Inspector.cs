// The values that Unity's inspector gave the scripts in the real scenes. The art is missing, so each public field of
// an asset type that is still null gets a blank placeholder named after its object and field (a GameObject field gets a blank
// prefab, as Resources.Load gives one); Unity's serializer also never leaves a public string or array null.
using System;
using System.Reflection;
using UnityEngine;

public static class Inspector {
	public static void Fill(Component c) {
		if (c == null) return;
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || f.GetValue(c) != null) continue;
			object value = Placeholder(f.FieldType, c.name + "." + f.Name);
			if (value != null) f.SetValue(c, value);
		}
	}

	static object Placeholder(Type t, string name) {
		if (t == typeof(string)) return "";
		if (t.IsArray) return t.GetArrayRank() == 1 && Serialized(t.GetElementType()) ? Array.CreateInstance(t.GetElementType(), 0) : null;
		if (t == typeof(GameObject)) return Resources.Load(name);
		UnityEngine.Object o = null;
		if (t == typeof(Texture2D) || t == typeof(Texture)) o = Blank(name);
		else if (t == typeof(MovieTexture)) o = new MovieTexture();
		else if (t == typeof(AudioClip)) o = new AudioClip();
		else if (t == typeof(Material)) o = new Material("Shader \"" + name + "\" {}");
		else if (t == typeof(Font)) o = new Font();
		else if (t == typeof(TextAsset)) o = new TextAsset("");
		if (o != null) o.name = name;
		return o;
	}

	static bool Serialized(Type t) {
		return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(UnityEngine.Object).IsAssignableFrom(t);
	}

	// A blank 32x32 texture: the size is what layouts read from a texture.
	public static Texture2D Blank(string name) {
		Texture2D tex = new Texture2D(32, 32);
		tex.name = name;
		return tex;
	}
}

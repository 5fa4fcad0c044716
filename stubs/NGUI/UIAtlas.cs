// Stand-in for NGUI's UIAtlas: a sprite sheet holding each sprite's data by name.
using System.Collections.Generic;
using UnityEngine;

public class UIAtlas : MonoBehaviour {
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name) {
		return spriteList.Find(s => s.name == name);
	}
}

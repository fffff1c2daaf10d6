/*
 * Holds sprite and text arrays assigned on a Unity component, and serves bubble sprites through a
 * static lookup that uses the most recently enabled instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteManager : MonoBehaviour {
	public Sprite [] BubbleSprites;
	public Sprite TransparentBubble;
	public Sprite [] LeafActiveSprites;
	public Sprite [] helps;
	public string [] descs;
	public string [] descs_cn;
	public Sprite [] ComboSprites;

	public static SpriteManager _instance;

	void OnEnable(){
		_instance = this;
	}

	void OnDestroy(){
		if ( _instance == this )
			_instance = null;
	}
	
	/// <summary>
	/// Ids 0 to 4 index BubbleSprites, and any other id gives null; arg is unused.
	/// </summary>
	Sprite GetSpriteWithID(int id, int arg){
		if ( id >= 0 && id <= 4 ){
			return BubbleSprites[id];
		} return null;
	}

	/// <summary>
	/// Returns null until an instance has been enabled, or after it is destroyed.
	/// </summary>
	public static Sprite GetSprite (int id, int arg1){
		if ( _instance != null ){
			return _instance.GetSpriteWithID( id, arg1 );
		} return null;
	}
}

using UnityEngine;

[System.Serializable]
public class StaticGameObject : MonoBehaviour {
	
	[System.NonSerialized]
	private static StaticGameObject instance = null;
	
	// Use this for initialization
	public StaticGameObject () {}
	
	// Update is called once per frame
	public virtual void Update () {
	
	}
	
	static public StaticGameObject GetInstance()
	{
		return instance;
	}
	
	/// <summary>
	/// The last instance to wake replaces the reference, and each one survives scene loads. Before
	/// any Awake, GetInstance returns null.
	/// </summary>
	public virtual void Awake () {
		//set the StaticGameObject property of instance to the real gameObject
		instance = this;
		//Don't destroy this object onLoadLevel
		DontDestroyOnLoad(gameObject);
	}
}

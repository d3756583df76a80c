/// <summary>
/// Scene component holding the world list that the controller and PlayerData index into.
/// </summary>
[System.Serializable]
public class WorldsCalcomania : UnityEngine.MonoBehaviour
{
	public WorldContent[] worldsAssets;

	public virtual void Update()
	{}

	public virtual void Main()
	{}

	
}

/// <summary>
/// Per-piece data: its textures, its initial, correct, current and new rotations, and flags for
/// being dragged back and for a signaled fault.
/// </summary>
[System.Serializable]
public class PieceInformation
{
	public UnityEngine.Texture2D texture;
	public UnityEngine.Texture2D thumbnailContent;
	public float initialRotation;
	public float correctRotation = 360f;
	public float currentRotation;
	public float newRotation;
	public float startRotation = -1f;
	/// <summary>
	/// LevelContent.reset sets this to the piece's position in the level's pieces array.
	/// </summary>
	public int index;
	private bool isDragBack;
	private bool signalFault;

	public virtual void setDraggedBack(bool b)
	{
		isDragBack = b;
	}

	public virtual bool isDraggedBack()
	{
		return isDragBack;
	}

	public virtual int getIndex()
	{
		return index;
	}

	public virtual void setIndex(int ind)
	{
		index = ind;
	}

	public virtual void toggleSignalFault(bool b)
	{
		signalFault = b;
	}

	public virtual bool isFaultSignaled()
	{
		return signalFault;
	}

	public virtual void Main()
	{}
}

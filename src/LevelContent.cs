/// <summary>
/// Holds one level's pieces and the play state built on them: which pieces are placed, which is
/// selected or dragged, which was removed last, and whether the level is cleared. Callers select a
/// piece with setSelectedPiece, then place it with addCurrentPlayedPiece or take it out with
/// removeSelectedPiece. Removal parks the piece in the removed slot until resetRemovedPieces. reset
/// returns each piece to its initial rotation, renumbers pieces by array position and clears the
/// score on the main camera's EngineGUI.
/// </summary>
[System.Serializable]
public class LevelContent : UnityEngine.MonoBehaviour
{
	public LevelInformation information;
	public PieceInformation[] pieces;
	public float timeFactor;
	/// <summary>
	/// Null until reset or setCurrentPlayedPieces runs, and addCurrentPlayedPiece and
	/// removeSelectedPiece read its Length.
	/// </summary>
	private PieceInformation[] currentPlayedPieces;
	private PieceInformation selectedPiece;
	private int currentIndexDragged = -1;
	private PieceInformation pieceRemoved;
	private bool levelCleared;
	public bool reseted;
	public int lastPlayedPiece = -1;
	public UnityEngine.Texture2D icon;
	public UnityEngine.Texture2D hoverIcon;
	public Difficulty difficulty = Difficulty.EASY;

	public virtual PieceInformation[] getPieces()
	{
		return pieces;
	}

	public virtual UnityEngine.Texture2D[] getThumbnailsContent()
	{
		UnityEngine.Texture2D[] initTable = new UnityEngine.Texture2D[pieces.Length];
		for (int index = 0; index < initTable.Length; index++)
		{
			initTable[index] = pieces[index].thumbnailContent;
		}
		return initTable;
	}

	public virtual PieceInformation getPieceInformation(int index)
	{
		// Returns null when the index is past the end of pieces or that slot is empty.
		return (pieces.Length <= index || pieces[index] == null) ? null : pieces[index];
	}

	public virtual PieceInformation[] getCurrentPlayedPieces()
	{
		return currentPlayedPieces;
	}

	public virtual void setCurrentPlayedPieces(PieceInformation[] tab)
	{
		currentPlayedPieces = tab;
	}

	public virtual void addCurrentPlayedPiece(PieceInformation piece)
	{
		// The array grows by one on every call, copying the old entries, so the newest piece is
		// always last.
		PieceInformation[] newTable = new PieceInformation[currentPlayedPieces.Length + 1];
		for (int index = 0; index < currentPlayedPieces.Length; index++)
		{
			newTable[index] = currentPlayedPieces[index];
		}
		newTable[newTable.Length - 1] = piece;
		lastPlayedPiece = piece.index;
		currentPlayedPieces = newTable;
	}

	public virtual int setSelectedPiece(PieceInformation piece, int index)
	{
		// Returns 0 when the same piece is selected again and 1 for a change. The dragged index is
		// updated in both cases.
		int ret = (piece == selectedPiece) ? 0 : 1;
		selectedPiece = piece;
		currentIndexDragged = index;
		return ret;
	}

	public virtual PieceInformation getSelectedPiece()
	{
		return selectedPiece;
	}

	public virtual void removeSelectedPiece()
	{
		if (selectedPiece != null)
		{
			if (currentPlayedPieces.Length > 0)
			{
				// The new array is one shorter when the selected piece is in the list, and keeps
				// every piece when it is not.
				PieceInformation[] newTable = new PieceInformation[currentPlayedPieces.Length - (System.Array.IndexOf(currentPlayedPieces, selectedPiece) >= 0 ? 1 : 0)];
				int indexArray = 0;
				for (int index = 0; index < currentPlayedPieces.Length; index++)
				{
					if (currentPlayedPieces[index] != selectedPiece)
					{
						newTable[indexArray] = currentPlayedPieces[index];
						indexArray += 1;
					}
				}
				currentPlayedPieces = newTable;
			}
			else
			{
				// An empty list stays empty, yet the selection still moves into pieceRemoved
				// below.
				currentPlayedPieces = new PieceInformation[0];
			}
			pieceRemoved = selectedPiece;
			selectedPiece = null;
		}
	}

	public virtual int getCurrentIndexDragged()
	{
		return currentIndexDragged;
	}

	public virtual PieceInformation getRemovedPiece()
	{
		return pieceRemoved;
	}

	public virtual void resetRemovedPieces()
	{
		pieceRemoved = null;
	}

	public virtual void setLevelCleared()
	{
		levelCleared = true;
	}

	public virtual bool isLevelCleared()
	{
		return levelCleared;
	}

	public virtual void reset()
	{
		levelCleared = false;
		currentPlayedPieces = new PieceInformation[0];
		selectedPiece = null;
		pieceRemoved = null;
		currentIndexDragged = -1;
		for (int index = 0; index < pieces.Length; index++)
		{
			// setIndex makes each piece's index match its position, and addCurrentPlayedPiece
			// copies that index into lastPlayedPiece.
			pieces[index].newRotation = pieces[index].initialRotation;
			pieces[index].setIndex(index);
		}
		reseted = true;
		((EngineGUI) ((UnityEngine.GameObject.Find("Main Camera")).GetComponent(typeof(EngineGUI)))).resetScore();
	}

	public virtual int getMaxJokersNumber()
	{
		// A level whose information.index is 2 allows 3 jokers.
		return information.index + 1;
	}

	public virtual void Main()
	{}

	
}

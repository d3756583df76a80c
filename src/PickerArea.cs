/*
 * Draws and runs the right-hand piece picker of a puzzle level: a scrollable column of piece
 * thumbnails that the player taps or drags onto a square play area in the middle of the screen.
 * Start sizes the screen regions. OnGUI reloads the level's pieces through loadLevelContent and
 * calls drawPickerArea, which handles taps, swipes, drags, the timed auto-drag and the shrink-out
 * animation in one pass per GUI event. Update puts pieces sent back from the board into the column
 * through checkMissingPieces. Several float fields hold a start time, with -1 meaning idle, while
 * indexDragged holds a piece's level index and localIndex its slot in piecesInPicker.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class PickerArea : MonoBehaviour
{

	public GUISkin pickerCustomSkin  ;
	public Texture2D stoneLayerTexture  ;
	public Texture2D marginRightTexture  ;
	/// <summary>
	/// Seconds a tapped or randomly chosen thumbnail takes to glide from its slot to the auto-drag
	/// target.
	/// </summary>
	public float autoDragDuration = 0.7f;
	/// <summary>
	/// Seconds the slot passed to removePieceFromPicker takes to shrink to nothing before it is
	/// dropped from the array.
	/// </summary>
	public float shrinkingDuration = 0.5f;
	public float initialFadeDuration = 0.6f;
	/// <summary>
	/// Time of the last GUI pass in which no manual drag was under way; a held drag shows its
	/// floating thumbnail only once 0.15 s have passed since then.
	/// </summary>
	public float pickerPieceDraggingLapse;
	
	private LevelContent currentlevelContent  ;
	private CalcomaniaController levelController ;
	/// <summary>
	/// Pieces still offered, in display order; localIndex, autoScrollIdx and rectArray all use slot
	/// numbers into this array.
	/// </summary>
	private PieceInformation[] piecesInPicker  ;
	private ScoringController scoringController  ;
	private bool paused = false  ;
	private bool displayed = false  ;
	private Vector2 pickerScrollPosition = Vector2.zero  ;
	private Texture2D[] thumbs  ;
	private Rect playArea  ;
	private Rect pickerArea  ;
	private float thumbDim  ;
	/// <summary>
	/// One Rect per thumbnail slot, sized to the level's thumbnail count, holding each slot's last
	/// painted screen position; the auto-drag animation starts from it.
	/// </summary>
	private Array rectArray  ;
	/// <summary>
	/// Level index (getIndex) of the dragged piece, or -1 when nothing is dragged.
	/// </summary>
	private int indexDragged = -1  ;
	private int localIndex = -1  ;
	private Vector2 pressPosition  ;
	/// <summary>
	/// Set while the mouse is held on a thumbnail; while it is set, Update copies swipeOffset into
	/// the vertical scroll position.
	/// </summary>
	private bool checkMousePos  ;
	private float horizontalDragOffset  ;
	private float verticalDragOffset  ;
	private float swipeOffset  ;
	/// <summary>
	/// -1 means no auto-drag is running; shrinkingStartTime, initialFadeStartTime and
	/// arrowPingPongStarted use the same convention.
	/// </summary>
	private float autoDragStartTime = -1  ;
	private Vector2 autoDragTargetCoordinates  ;
	/// <summary>
	/// True when startAutoDrag picked the slot at random; on arrival that piece's rotation is set
	/// to its correct one.
	/// </summary>
	private bool jokerResolve  ;
	private bool dragPiece  ;
	private Rect currentDragRect  ;
	private int autoScrollIdx = -1  ;
	private float shrinkingStartTime = -1  ;
	private float initialFadeStartTime = -1  ;
	private float pickerWidth  ;
	private Vector2 scrollPosOnClick  ;
	
	//Tutorial
	public Texture2D arrowForPicker;
	private float arrowPingPongStarted = -1f;
	private float arrowPingPongDuration = 1f;
	private bool displayArrow;
	
	/******************Update*****************/
	
	public virtual void Update(){
		// Nothing runs until OnGUI has loaded level content, because checkMissingPieces reads it.
		if(currentlevelContent){
			checkMissingPieces();
			if(checkMousePos){
				pickerScrollPosition.y = swipeOffset;
			}
		}
	}
	
	/******************START******************/
	
	public virtual void Start()
	{
		levelController = ( ( CalcomaniaController )GameObject.Find( "CalcomaniaController" ).GetComponent( typeof( CalcomaniaController ) ) );
		scoringController = ( ( ScoringController )GameObject.Find( "Main Camera" ).GetComponent( typeof( ScoringController ) ) );
		// The play area is a centred square whose side is 75% of the screen height; on a 1024x768
		// screen it spans x 224 to 800 and y 96 to 672.
		playArea = new Rect( ( Screen.width / 2 ) - ( ( Screen.height * 0.75f ) / 2 ), ( Screen.height / 2 ) - ( ( Screen.height * 0.75f ) / 2 ), Screen.height * 0.75f, Screen.height * 0.75f );
		thumbDim = Screen.width * 0.114f;
		verticalDragOffset = Screen.height * 0.05f;
		pickerWidth = 0.3f;
		horizontalDragOffset = Screen.width * 0.125f;
		// The picker is a full-height strip on the right edge, 30% of the screen height wide, e.g.
		// 230.4 px on a 768 px tall screen.
		pickerArea = new Rect( Screen.width - Screen.height*pickerWidth, ( Screen.height * 0 ), Screen.height*pickerWidth, ( Screen.height) );
	}
	
	/*****************ON GUI******************/
	
	public virtual void OnGUI()
	{
		if( displayed ){
		
			// Called on every GUI event so that a new level or a reset is picked up before
			// drawing.
			loadLevelContent();
			
			// Fades the GUI in after displayPicker(true); once the duration has passed the start
			// time goes back to -1, so the fade stops.
			if(initialFadeStartTime != - 1 && !(Time.time >= initialFadeStartTime + initialFadeDuration)){
				var fadeAlpha  = Interpolation.linearInterpolate( 0, 1f, initialFadeDuration, initialFadeStartTime );
				var fadeColor  = GUI.color;
				fadeColor.a = fadeAlpha;
				GUI.color = fadeColor;
			}else if(initialFadeStartTime != - 1){
				initialFadeStartTime = -1;
			}
			
			// The picker is hidden while paused, once the level is cleared, or when the EngineGUI
			// component on this object is not showing the game engine.
			if( !paused && currentlevelContent && !currentlevelContent.isLevelCleared() && ( ( EngineGUI )GetComponent( "EngineGUI" ) ).gameEngineDisplayed() ){
				drawPickerArea();
			}
			
			// Alpha is reset to 1 so that GUI drawn later is not left faded.
			var color  = GUI.color;
			color.a = 1f;
			GUI.color = color;
		}
	}
	
	public virtual void drawPickerArea()
	{
		GUI.depth = 0;
		// Pressing inside the picker drops the board's current selection, unless that piece is
		// being dragged back.
		if( Input.GetMouseButton(0) && pickerArea.Contains( Event.current.mousePosition ) && currentlevelContent && currentlevelContent.getSelectedPiece() != null && !currentlevelContent.getSelectedPiece().isDraggedBack() ){
			currentlevelContent.setSelectedPiece( null, -1 );
		}
		if( Input.GetMouseButtonDown(0) ){
			// Remembered so that a button release can be told apart from a swipe.
			scrollPosOnClick = Event.current.mousePosition;
		}
		// Once the shrink has run its course, slot autoScrollIdx is removed; with four pieces and
		// autoScrollIdx 1, the array becomes pieces 0, 2 and 3.
		if(shrinkingStartTime != -1 && !(Time.time <= shrinkingStartTime + shrinkingDuration)){
			var newPieces  = new PieceInformation[( piecesInPicker.Length - 1 )]  ;
			
			int j;
			for( j = 0  ;( j < autoScrollIdx )  ;j++ )
			{
				newPieces[j] = piecesInPicker[j];
			}
			for( j = ( autoScrollIdx + 1 )  ;( j < piecesInPicker.Length )  ;j++ )
			{
				newPieces[( j - 1 )] = piecesInPicker[j];
			}
			piecesInPicker = newPieces;
			shrinkingStartTime = -1;
			autoScrollIdx = -1;
		}
		
		//Marge droite
		GUI.DrawTexture(new Rect((Screen.width - pickerArea.height/2.5f), pickerArea.y,  pickerArea.height/2.5f,   pickerArea.height ), marginRightTexture );
		
		//Fond de la zone du dispenser
		GUI.DrawTexture(new Rect((Screen.width - (Screen.height*0.25f)), 0,  Screen.height*0.25f,   Screen.height), stoneLayerTexture );
		
		GUI.skin = pickerCustomSkin;
		
		GUI.BeginGroup( pickerArea );
		// pickerArea.y is 0, so the scroll view is (1 - 168/768) of the screen height tall: 600 px
		// on a 768 px screen.
		pickerScrollPosition = GUILayout.BeginScrollView( pickerScrollPosition, new GUILayoutOption[]{ GUILayout.Width( ( Screen.height*pickerWidth ) ), GUILayout.Height( ( ( Screen.height )* ( 1 - ( ( (96+72) + pickerArea.y ) / 768 ) ) ) ) } );
		var levelPieces  = currentlevelContent.getCurrentPlayedPieces()  ;
		if( ( levelPieces != null && piecesInPicker != null ) )
		{
			for( var i  = 0  ;( i < piecesInPicker.Length )  ;i++ )
			{
				var rect  = ( Rect )rectArray[i]  ;
				rect.width = thumbDim;
				rect.height = thumbDim;
				pickerCustomSkin.GetStyle("Thumbnails").margin.left = 10;
				pickerCustomSkin.GetStyle("Thumbnails").margin.top = ( int )( Screen.height * 0.015f );
				
				// The slot being removed shrinks on a cubic curve from thumbDim to 0, and the
				// thumbnails below move up as the layout reflows.
				if(shrinkingStartTime != -1 && i == autoScrollIdx && !(Time.time >= shrinkingStartTime + shrinkingDuration)){
					rect.width = Interpolation.cubicInterpolate( thumbDim, 0, shrinkingDuration, shrinkingStartTime );
					rect.height = Interpolation.cubicInterpolate( thumbDim, 0, shrinkingDuration, shrinkingStartTime );
				}
				
				if(GUILayout.Button( string.Empty, "Thumbnails", new GUILayoutOption[]{ GUILayout.Width( rect.width ), GUILayout.Height( rect.height ) })){
					// A click counts as a tap only when the pointer is within 10 px vertically of
					// where the mouse went down, so a scroll is not taken as a tap; a tap
					// auto-drags this slot to the screen centre.
					if(scrollPosOnClick.y > Screen.height - Input.mousePosition.y - 10 && 
						scrollPosOnClick.y < Screen.height - Input.mousePosition.y + 10)
					startAutoDrag(Time.time, new Vector2(Screen.width/2, Screen.height/2), i);
				}
				
				GUI.DrawTexture( GUILayoutUtility.GetLastRect(), piecesInPicker[i].thumbnailContent );
				if( Event.current.type == EventType.Repaint )
				{
					// On repaint the slot's screen position is stored: its layout rect shifted by
					// the picker origin plus 8% of the screen height.
					rect.x = ( GUILayoutUtility.GetLastRect().x + pickerArea.x );
					rect.y = ( ( GUILayoutUtility.GetLastRect().y + pickerArea.y ) + ( Screen.height * 0.08f ) );
					if(shrinkingStartTime != -1 && i == autoScrollIdx && !(Time.time >= shrinkingStartTime + shrinkingDuration)){
						// While the slot shrinks, the scroll view moves to its position so it
						// stays in view.
						pickerScrollPosition = new Vector2(GUILayoutUtility.GetLastRect().x,  GUILayoutUtility.GetLastRect().y);
					}
				}
				rectArray[i] = rect;
				var newRect  = GUILayoutUtility.GetLastRect()  ;
				// The hit area for starting a drag is 15% larger than the thumbnail and grows
				// right and down from its corner.
				newRect.height = ( newRect.height * 1.15f );
				newRect.width = ( newRect.width * 1.15f );
				// A drag can begin only on repaint, with no auto-drag running, nothing already
				// dragged and the board not dragging a piece.
				if( autoDragStartTime == -1 && Event.current.type == EventType.Repaint && newRect.Contains( Event.current.mousePosition ) && Input.GetMouseButton(0) && indexDragged == -1 && !levelController.isDraggingPiece() )
				{
					if( !checkMousePos )
					{
						checkMousePos = true;
						pressPosition = Event.current.mousePosition;
					}
					if( ( ( checkMousePos && ( ( pressPosition.y - ( Screen.height - Input.mousePosition.y ) ) >= verticalDragOffset ) ) || !( ( ( pressPosition.y + ( Screen.height - Input.mousePosition.y ) ) < verticalDragOffset ) ) ) )
					{
						// swipeOffset becomes the vertical distance from the press point to the
						// pointer plus 1, which Update applies as the scroll position.
						swipeOffset = ( ( pressPosition.y - ( Screen.height - Input.mousePosition.y ) ) + 1 );
					}
					// The second test reduces to the pointer x being at least horizontalDragOffset
					// (12.5% of the screen width); when either test passes, this slot becomes the
					// dragged piece.
					if( ( ( ( pressPosition.x + ( ( pressPosition.x - Event.current.mousePosition.x ) ) ) >= horizontalDragOffset ) || !( ( ( pressPosition.x - ( ( pressPosition.x - Event.current.mousePosition.x ) ) ) < horizontalDragOffset ) ) ) )
					{
						indexDragged = piecesInPicker[i].getIndex();
						localIndex = i;
						levelController.setDraggingThumb( true );
					}
				}
				else if( !Input.GetMouseButton(0) )
				{
					// Releasing the mouse ends the swipe, so Update stops setting the scroll
					// position.
					checkMousePos = false;
					swipeOffset = 0;
				}
			}
		}
		GUILayout.EndScrollView();
		GUI.EndGroup();
		if( ( ( ( indexDragged >= 0 && Input.GetMouseButton(0) ) && !( levelController.isDraggingPiece() ) ) ) )
		{
			GUI.depth = 0;
			// The floating thumbnail appears only after 0.15 s of continuous dragging, because
			// every other branch keeps resetting pickerPieceDraggingLapse to the current time.
			if( !( ( ( Time.time - pickerPieceDraggingLapse ) < 0.15f ) ) )
			{
				dragPiece = true;
				currentDragRect = new Rect( ( Event.current.mousePosition.x - ( thumbDim / 2 ) ), ( Event.current.mousePosition.y - ( thumbDim / 2 ) ), thumbDim, thumbDim );
			}
		}
		else if( ( ( ( indexDragged >= 0 && autoDragStartTime != -1 ) && !( ( Time.time >= ( autoDragStartTime + autoDragDuration ) ) ) ) && !( levelController.isDraggingPiece() ) ) )
		{
			// During an auto-drag, the thumbnail and its hover background move linearly from the
			// slot's stored position to autoDragTargetCoordinates, centred on the moving point.
			GUI.depth = 0;
			dragPiece = false;
			var rect  = ( Rect )rectArray[localIndex]  ;
			GUI.DrawTexture( new Rect( ( ( Interpolation.linearInterpolate( rect.x, autoDragTargetCoordinates.x, autoDragDuration, autoDragStartTime ) - ( rect.height / 2 ) ) ), ( ( Interpolation.linearInterpolate( rect.y, autoDragTargetCoordinates.y, autoDragDuration, autoDragStartTime ) - ( rect.width / 2 ) ) ), rect.width, rect.height ), pickerCustomSkin.GetStyle( "Thumbnails" ).hover.background );
			GUI.DrawTexture( new Rect( ( ( Interpolation.linearInterpolate( rect.x, autoDragTargetCoordinates.x, autoDragDuration, autoDragStartTime ) - ( rect.height / 2 ) ) ), ( ( Interpolation.linearInterpolate( rect.y, autoDragTargetCoordinates.y, autoDragDuration, autoDragStartTime ) - ( rect.width / 2 ) ) ), rect.width, rect.height ), currentlevelContent.getPieceInformation( indexDragged ).thumbnailContent );
		}
		else if( ( ( ( autoDragStartTime != -1 && ( Time.time > ( autoDragStartTime + autoDragDuration ) ) ) || !( Input.GetMouseButton(0) ) ) && ( indexDragged >= 0 ) ) && !( levelController.isDraggingPiece() ) )
		{
			// Reached when the auto-drag time has run out or the mouse is released while a piece
			// is dragged.
			pickerPieceDraggingLapse = Time.time;
			// The piece is placed only when the auto-drag has finished or the release point lies
			// in the play area: it is added to the played pieces, selected on the board and
			// filtered out of the picker by its level index.
			if( ( ( ( autoDragStartTime != -1 && ( Time.time > ( autoDragStartTime + autoDragDuration ) ) ) || playArea.Contains( Event.current.mousePosition ) ) ) )
			{
				if( currentlevelContent.getPieceInformation( indexDragged ) != null )
				{
					if( autoDragStartTime != -1 )
					{
						autoDragStartTime = -1;
						if( jokerResolve ){
							currentlevelContent.getPieceInformation( indexDragged ).newRotation = currentlevelContent.getPieceInformation( indexDragged ).correctRotation;
						}
					}
					currentlevelContent.addCurrentPlayedPiece( currentlevelContent.getPieceInformation( indexDragged ) );
					( ( EngineGUI )GetComponent( "EngineGUI" ) ).fadePiece();
					currentlevelContent.setSelectedPiece( currentlevelContent.getPieceInformation( indexDragged ), indexDragged );
					piecesInPicker = removePiece( piecesInPicker, indexDragged );
				}
				indexDragged = -1;
				levelController.setDraggingThumb( false );
			}
		}
		else
		{
			pickerPieceDraggingLapse = Time.time;
		}
		// dragPiece and currentDragRect are set by the manual-drag branch above, so nothing is
		// drawn here until its 0.15 s delay has passed.
		if( ( ( ( ( indexDragged >= 0 && Input.GetMouseButton(0) ) && !( levelController.isDraggingPiece() ) ) && dragPiece ) ) )
		{
			var thumbnail  = currentlevelContent.getPieceInformation( indexDragged ).thumbnailContent  ;
			GUI.DrawTexture( currentDragRect, pickerCustomSkin.GetStyle( "Thumbnails" ).hover.background );
			GUI.DrawTexture( currentDragRect, thumbnail );
		}
		// A piece being dragged back from the board is drawn with the texture and rect that
		// EngineGUI supplies.
		if( ( levelController && levelController.isDraggingPiece() ) )
		{
			GUI.depth = 0;
			var tex  = ( ( EngineGUI )GetComponent( "EngineGUI" ) ).getDraggingBackTexture()  ;
			var rect  = ( ( EngineGUI )GetComponent( "EngineGUI" ) ).getDraggingBackRect()  ;
			GUI.DrawTexture( rect, pickerCustomSkin.GetStyle( "Thumbnails" ).hover.background );
			GUI.DrawTexture( rect, tex );
		}
		
		if(displayArrow){
			GUI.depth = 0;
			// PingPong with length 0.5 swings the Lerp factor between 0 and 0.5, so the arrow
			// moves between 1.05 and 1.075 play-area widths right of the play area's left edge,
			// one round trip per arrowPingPongDuration.
			var arrowX  = Mathf.Lerp(playArea.x + playArea.width * 1.05f,playArea.x + playArea.width + playArea.width * 0.1f,Mathf.PingPong( ( Time.time - arrowPingPongStarted ) / arrowPingPongDuration, 0.5f ));
			GUI.DrawTexture(new Rect( arrowX, Screen.height* 0.085f , Screen.height * 0.1f , Screen.height * 0.1f ), arrowForPicker );
		}
	}
	
	/*
		Tools Methodes
	*/
	
	public virtual PieceInformation[] removePiece( PieceInformation[] array, int index )
	{
		PieceInformation[] result  ;
		// Returns a copy without the element whose getIndex equals index; a one-element array
		// always yields an empty one, and with no match, filling the shorter copy throws.
		if( array.Length == 1 )
		{
			result = new PieceInformation[]{};
		}
		else
		{
			var newArray  = new PieceInformation[( array.Length - 1 )]  ;
			var tmpIndex  = 0  ;
			
			for( var i  = 0  ;( i < array.Length )  ;i++ )
			{
				if( array[i].getIndex() != index )
				{
					newArray[tmpIndex] = array[i];
					tmpIndex++;
				}
			}
			result = newArray;
		}
		return result;
	}
	
	/// <summary>
	/// Puts a piece that the level content reports as removed from the board back into the picker,
	/// at the slot under the pointer, then clears that report.
	/// </summary>
	public virtual void checkMissingPieces(  )
	{
		var levelPieces  = currentlevelContent.getCurrentPlayedPieces()  ;
		var removedPiece  = currentlevelContent.getRemovedPiece()  ;
		var destination  = -1  ;
		//Si une pièce a retirer est sélectionnée
		if( removedPiece != null )
		{
			var mousePosition  = ( Vector2 )Input.mousePosition ;
			// Pointer y in top-down GUI coordinates, moved up by half a thumbnail so it can be
			// compared with slot tops.
			var dragY  = ( ( Screen.height - mousePosition.y ) - ( thumbDim / 2 ) )  ;
			for( var i  = 0  ;( i < piecesInPicker.Length )  ;i++ )
			{
				var currRect  = ( Rect )rectArray[i]  ;
				var nextRect  = ( Rect )rectArray[( i + 1 )]  ;
				var curPos  = ( ( ( pickerArea.y + ( currRect.height * i ) ) ) + ( Screen.height * 0.015f ) )  ;
				var diff  = ( dragY - curPos )  ;
				// A pointer at or above this slot's top picks this slot; slot 0 is also picked
				// when the pointer is less than half a thumbnail below its top.
				if( diff < ( thumbDim / 2 ) )
				{
					if( !( ( diff <= 0 ) ) )
					{
						if( i == 0 )
						{
							destination = i;
							break;
						}
					}
					else
					{
						destination = i;
						break;
					}
				}
				if( ( i + 1 ) < piecesInPicker.Length )
				{
					var nextPos  = ( ( ( pickerArea.y + ( nextRect.height * ( i + 1 ) ) ) ) + ( Screen.height * 0.015f ) ) ;
					// A pointer more than half a thumbnail below this slot's top and less than
					// half a thumbnail below the next slot's top picks the next slot.
					if( !( ( ( dragY - curPos ) <= thumbDim / 2) ) && !( ( ( dragY - nextPos ) >= thumbDim / 2 ) ) )
					{
					destination = i + 1;
						break;
					}
				}
			}
			removedPiece.newRotation = removedPiece.initialRotation;
			var newPieces  = new PieceInformation[( piecesInPicker.Length + 1 )]  ;
			var piecePlaced  = false  ;
			// With destination -1 the piece is appended after the copied pieces; otherwise the
			// later pieces move down one, so A, B, C with destination 1 become A, removed, B, C.
			for( var j  = 0  ;( j < ( ( destination < 0 ) ? ( ( newPieces.Length - 1 ) ) : ( newPieces.Length ) ) )  ;j++ )
			{
				if( j == destination )
				{
					piecePlaced = true;
					newPieces[j] = removedPiece;
					continue;
				}
				if( !( piecePlaced ) ) newPieces[j] = piecesInPicker[j ];
				else newPieces[j] = piecesInPicker[( j - 1 )];
			}
			if( ( destination < 0 ) )
			{
				newPieces[( ( newPieces.Length ) - 1 )] = removedPiece;
			}
			piecesInPicker = newPieces;
			// Clearing the report keeps the next Update from inserting the same piece again.
			currentlevelContent.resetRemovedPieces();
		}
	}
	
	
	public virtual void loadLevelContent()
	{
		// The picker data is rebuilt whenever the controller's level content object differs from
		// the one cached here.
		if( ( currentlevelContent == null || currentlevelContent != ( ( CalcomaniaController )GameObject.Find( "CalcomaniaController" ).GetComponent( typeof( CalcomaniaController ) ) ).getLevelContent() ) )
		{
			currentlevelContent = ( ( CalcomaniaController )GameObject.Find( "CalcomaniaController" ).GetComponent( typeof( CalcomaniaController ) ) ).getLevelContent();
			thumbs = currentlevelContent.getThumbnailsContent();
			// rectArray starts with one zero Rect per thumbnail; each slot gets a real position on
			// its first repaint.
			rectArray = new Array( thumbs.Length );
			for( var i = 0; ( i < thumbs.Length ); i++ )
			{
				rectArray[i] = new Rect( 0, 0, 0, 0 );
			}
			currentlevelContent.setCurrentPlayedPieces( new PieceInformation[]{} );
			if( currentlevelContent )
			{
				piecesInPicker = currentlevelContent.getPieces();
			}
		}
		else if( currentlevelContent.reseted )
		{
			// After a level reset the pause is lifted, the full piece list is reloaded and the
			// flag is cleared so this runs once.
			paused = false;
			piecesInPicker = currentlevelContent.getPieces();
			currentlevelContent.reseted = false;
		}
	}
	
	/*
		Getter & Setter
	*/
	
	public virtual PieceInformation[] getPiecesInPicker()
	{
		return piecesInPicker;
	}
	
	public virtual void togglePause()
	{
		paused = !( paused );
	}
	
	public virtual void displayPicker( bool flag )
	{
		// Showing the picker also restarts the fade-in that OnGUI applies.
		displayed = flag;
		if(flag){
			initialFadeStartTime = Time.time;
		}
	}
	
	/// <summary>
	/// Starts a timed glide of the thumbnail in slot index toward coordinates, or of a random slot
	/// when index is -1; drawPickerArea draws the glide and places the piece once autoDragDuration
	/// has passed.
	/// </summary>
	public virtual void startAutoDrag(float startTime, Vector2 coordinates, int index)
	{
		var indexPiece  = index  ;
		jokerResolve = false;
		if( ( index == -1 ) )
		{
			// An index of -1 picks a random slot, each with the same chance; a Random.value of
			// exactly 1 picks the last one.
			indexPiece = ( ( int )Mathf.Min( piecesInPicker.Length * UnityEngine.Random.value, piecesInPicker.Length - 1 ) );
			jokerResolve = true;
		}
		autoDragStartTime = startTime;
		autoDragTargetCoordinates = coordinates;
		indexDragged = piecesInPicker[indexPiece].getIndex();
		localIndex = indexPiece;
		levelController.setDraggingThumb( true );
	}
	
	/// <summary>
	/// Starts the shrink of slot idx; drawPickerArea removes the slot from piecesInPicker only
	/// after shrinkingDuration.
	/// </summary>
	public virtual void removePieceFromPicker(int idx)
	{
		autoScrollIdx = idx;
		shrinkingStartTime = Time.time;
	}
	
	/// <summary>
	/// Shows or hides the tutorial arrow; showing it restarts the ping-pong motion from the current
	/// time.
	/// </summary>
	public virtual void displayTutoArrow(bool b){
		displayArrow = b;
		if(b){
			arrowPingPongStarted = Time.time;
		}else{
			arrowPingPongStarted = -1f;
		}
	}

	public virtual void Main ()
	{
	}
}

/*
 * Runs a match scene. Awake resets static state, decides the AI side and who moves first, spawns
 * the squares and both sets of pieces, then calls ChangeTurn. ChangeTurn flips turn and calls
 * GetPieces, which rebuilds Board.boardIA from the piece objects and asks the shared
 * RulesValidatorAI which pieces can move. If none can, or playMade hits 20, it sets the winner and
 * loads end_game. Otherwise the AI passes a path from ComputerIA.miniMax to the piece's
 * MovePlayerIA, or a human's moveable pieces are marked. Turn 0 moves the isPlayer pieces, coded
 * WHITE.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
 
public class GameManager : MonoBehaviour
{	
	public GameObject player1;
	public GameObject player2;
	public GameObject tile;
	public GameObject available;
	public Text timeText;
	public Text scoreTextP1;
	public Text scoreTextP2;
	public Sprite patyImage;
	public Sprite punkImage;

	public static bool lockMove = false;
	public static int scoreP1 = 0;
	public static int scoreP2 = 0;
	public static int turn;
	public static int currentRow;
	public static int currentLine;
	public static string winner = string.Empty;
	public static GameObject selected;
	public static GameManager manager;
	public static RulesValidatorAI rulesValidator2;
	public static float width;
	public static float height;
	public static List<GameObject> dyingList;
	public static List<GameObject> list;
	public static int attackFlag;
	public static bool p1AI;
	public static bool p2AI;
	public static int playMade = 0;
	public static Vector3 camPos;

	public static List<List<RulesValidator.Point> > movementArray;
	public static RulesValidatorAI rules;
	public static int curColor = 0;
	private float timeElapsed;
	private int tileLayer;

	/// <summary>
	/// Statics outlive scene loads, so Awake resets the ones a new match depends on.
	/// </summary>
	private void Awake() {
        winner = string.Empty;
        scoreP1 = 0;
        scoreP2 = 0;
        playMade = 0;
        camPos = new Vector3(Camera.main.transform.position.x,
        	Camera.main.transform.position.y,
        	Camera.main.transform.position.z);
        GameManager.manager = GetComponent<GameManager>();
        rulesValidator2 = manager.GetComponent<RulesValidatorAI>();
        attackFlag = -1;
        list = new List<GameObject>();
        dyingList = new List<GameObject>();
        lockMove = false;
        width = tile.GetComponent<Renderer>().bounds.size.x;
        height = tile.GetComponent<Renderer>().bounds.size.y;

        // turn is set to the side that does not move first, because ChangeTurn flips it before the
        // first GetPieces. With paty, the human player1 moves first against the AI; with punk, the
        // human player2 does. Without the AI, Random.Range(0,2) gives 0 or 1.
        if (MainMenu.versusIA) {
        	if (MainMenu.p1Type.Equals("paty")) {
				p2AI = true;
				p1AI = false;
				turn = 1;
        	}
        	else if (MainMenu.p1Type.Equals("punk")) {
        		p2AI = false;
        		p1AI = true;
        		turn = 0;
        	}
		}
		else {
			p2AI = false;
			p1AI = false;
			turn = Random.Range(0,2);
		}

        // paty uses the p1_score and p2_score images. Otherwise the score2 pair is used, with the
        // sprites swapped and mirrored horizontally.
        if (MainMenu.p1Type.Equals("paty")) {
        	GameObject.Find("p1_score2").SetActive(false);
        	GameObject.Find("p2_score2").SetActive(false);
        	GameObject.Find("p1_score").GetComponent<Image>().sprite = patyImage;
        	GameObject.Find("p2_score").GetComponent<Image>().sprite = punkImage;
        }
        else {
        	GameObject.Find("p1_score").SetActive(false);
        	GameObject.Find("p2_score").SetActive(false);
        	GameObject.Find("p1_score2").GetComponent<Image>().sprite = punkImage;
        	GameObject.Find("p2_score2").GetComponent<Image>().sprite = patyImage;
        	GameObject.Find("p1_score2").transform.localScale = new Vector2(-1, 1);
        	GameObject.Find("p2_score2").transform.localScale = new Vector2(-1, 1);
        }

        CreateEmptyTile();
        CreatePlayerTile();
        CreatePlayerTileUp();
        MakeBoard();
        // Color of the side that moves first after the flip, which is why turn 0 maps to BLACK
        // here but to WHITE in GetPieces.
        int color;
		if (turn == 0) {
			color = ComputerIA.BLACK;
		}
		else {
			color = ComputerIA.WHITE;
		}
        rulesValidator2.SetBoard(Board.boardIA, color);
        ChangeTurn();
	}

	private void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			SceneManager.LoadScene("main_menu");
		}
		UpdateScore();
		timeElapsed += Time.deltaTime;
        timeText.text = FormatTime(timeElapsed);
	}

	/// <summary>
	/// Pads each score to two digits: 7 shows as 07, 12 as 12.
	/// </summary>
	private void UpdateScore() {
		string p1 = string.Empty;
		string p2 = string.Empty;

		if (scoreP1 < 10) {
			p1 = "0";
		}
		if (scoreP2 < 10) {
			p2 = "0";
		}
		scoreTextP1.text = p1 + scoreP1.ToString(); 
		scoreTextP2.text = p2 + scoreP2.ToString();
	}

    private void CreateEmptyTile() {
        currentLine = 0;
        while(currentLine < Board.width) {
            currentRow = 0;
            while (currentRow < Board.height) {      
                Instantiate(tile, new Vector2(currentRow * width, currentLine * height), Quaternion.identity);
                currentRow++;
            }
            currentLine++;
        }
    }

    private void CreatePlayerTile() {
    	currentLine = 0;
    	while (currentLine < (Board.width / 2) - 1) {
    		currentRow = 0;
            while (currentRow < Board.height) {
            	if ((currentLine % 2 != 0 && currentRow % 2 != 0)
            		|| (currentLine % 2 == 0 && currentRow % 2 == 0)) {
	            	GameObject piece = 
	            		(GameObject)Instantiate(player1, new Vector2(currentRow * width, currentLine * height), Quaternion.identity);
	            	SpriteRenderer renderer = piece.GetComponent<SpriteRenderer>();
	            	renderer.sortingOrder = Board.width - 1 - currentLine + 3;
            	}
            	currentRow++;
            }
            currentLine++;
    	}
	}

	private void CreatePlayerTileUp() {
		currentLine = Board.width - 1;
		while (currentLine > Board.width / 2) {
			currentRow = 0;
			while (currentRow < Board.height) {
				if ((currentLine % 2 == 0 && currentRow % 2 == 0)
					|| (currentLine % 2 != 0 && currentRow % 2 != 0)) {
					GameObject piece =
						(GameObject)Instantiate(player2, new Vector2(currentRow * width, currentLine * height), Quaternion.identity);
					SpriteRenderer renderer = piece.GetComponent<SpriteRenderer>();
	            	renderer.sortingOrder = Board.width - 1 - currentLine + 3;
				}
				currentRow++;
			}
			currentLine--;
		}
	}

    public bool IsPlayerTurn(Tile tile) {
    	if ((turn == 0 && tile.isPlayer) || (turn == 1 && tile.isPlayer2)) {
    		return true;
    	}
    	return false;
    }

	/// <summary>
	/// Clears old marks, then flags each moveable piece and its square with canMove and drops an
	/// available marker there. A point's x sets the vertical position and its y the horizontal one.
	/// </summary>
	private void SetEnhanced(List<RulesValidator.Point> piecesCoords) {
		ClearMarks();
		for (int i = 0; i < piecesCoords.Count; i++) {
            Tile target = Board.tiles[piecesCoords[i].x, piecesCoords[i].y].GetComponent<Tile>();
            target.canMove = true;
            Tile board = Board.boardTiles[piecesCoords[i].x, piecesCoords[i].y].GetComponent<Tile>();
            board.canMove = true;
            list.Add((GameObject)Instantiate(available, new Vector2(piecesCoords[i].y * width, piecesCoords[i].x * height), Quaternion.identity));
		}
	}
    
    public void ClearMarks() {
    	foreach(GameObject obj in list) {
    		Destroy(obj);
    	}
    	ClearBoard();
    	list.Clear();
    }

    /// <summary>
    /// Piece slots are null where no piece stands, so they are checked. Square slots are read
    /// without a check, so all 64 must hold an object.
    /// </summary>
    private void ClearBoard() {
    	for (int i = 0; i < Board.width; i++) {
    		for (int j = 0; j < Board.height; j++) {
    			if (Board.tiles[i, j] != null) {
	    			Tile board = Board.tiles[i, j].GetComponent<Tile>();
	    			board.canMove = false;
	    			board.moveable = false;
    			}
    		}
    	}
    	for (int i = 0; i < Board.width; i++) {
    		for (int j = 0; j < Board.height; j++) {
    			Tile board = Board.boardTiles[i, j].GetComponent<Tile>();
    			board.moveable = false;
    			board.canMove = false;
    		}
    	}
    }

    /// <summary>
    /// winner takes the first pTag found and becomes draw as soon as a different tag appears, so a
    /// board holding one side's pieces names that side. winner must start empty, as Awake leaves
    /// it.
    /// </summary>
    public void LookForWinner() {
    	for (int i = 0; i < Board.width; i++) {
    		for (int j = 0; j < Board.height; j++) {
    			if (Board.tiles[i, j] != null) {
	    			Tile board = Board.tiles[i, j].GetComponent<Tile>();
	    			if (winner.Equals(string.Empty)) {
	    				winner = board.pTag;
    				}
    				else {
    					if (winner != board.pTag) {
    						winner = "draw";
    						return;
    					}
    				}

    			}
    		}
    	}
    }

    /// <summary>
    /// Rebuilds the int board in Board.tiles' index order. Empty slots become EMPTY, isPlayer
    /// pieces become WHITE or WHITE_KING, and isPlayer2 pieces become BLACK or BLACK_KING.
    /// </summary>
    public void MakeBoard() {
    	Board.boardIA = new int[Board.width, Board.height];
    	for (int i = 0; i < Board.width; i++) {
    		for (int j = 0; j < Board.height; j++) {
    			if (Board.tiles[j, i] == null) {
    				Board.boardIA[j, i] = ComputerIA.EMPTY;
    			} else {
    				Tile board = Board.tiles[j, i].GetComponent<Tile>();
    				if (board.isPlayer) {
    					if (board.isKing) {
    						Board.boardIA[j, i] = ComputerIA.WHITE_KING;
    					} else {
    						Board.boardIA[j, i] = ComputerIA.WHITE;
    					}
    				} else if (board.isPlayer2) {
    					if (board.isKing) {
    						Board.boardIA[j, i] = ComputerIA.BLACK_KING;
    					} else {
    						Board.boardIA[j, i] = ComputerIA.BLACK;
    					}
    				}
    			}
    		}
    	}
    }

    public void GetPieces() {
		int color;
		if (turn == 0) {
			color = ComputerIA.WHITE;
		}
		else {
			color = ComputerIA.BLACK;
		}
		curColor = color;
		movementArray = new List<List<RulesValidator.Point> >();
		rules = GetComponent<RulesValidatorAI>();
		MakeBoard();
		rulesValidator2.SetBoard(Board.boardIA, color);
		List<RulesValidator.Point> coordsArray = rulesValidator2.GetMoveablePieces(color);
		// LookForWinner first names the only side left, or draw. If the side to move has no
		// moveable piece, it then loses outright to the other prefab's pTag.
		if (coordsArray.Count <= 0 || playMade == 20) {
			LookForWinner();
			// A side that cannot move loses, even with pieces left.
			if (coordsArray.Count <= 0) {
				winner = (turn == 0) ? player2.GetComponent<Tile>().pTag : player1.GetComponent<Tile>().pTag;
			}
			SceneManager.LoadScene("end_game");
		} else {
			if (MainMenu.versusIA) {
				if ((turn == 1 && p2AI) || (turn == 0 && p1AI)) {
					ClearMarks();
					ComputerIA ai = GetComponent<ComputerIA>();
					// The search gets its own copy of the board. cel[0] is the square of the piece
					// to move, and the return skips the human highlighting.
					int[,] tmpBoard = new int[Board.width, Board.height];
					for (int j = 0; j < Board.width; j++) {
						for (int k = 0; k < Board.height; k++) {
							tmpBoard[j, k] = Board.boardIA[j, k];
						}
					}
					List<RulesValidator.Point> cel = ai.miniMax(tmpBoard, new List<RulesValidator.Point>(), color);
					selected = Board.tiles[cel[0].x, cel[0].y];
		            Tile board = selected.GetComponent<Tile>();
		            board.MovePlayerIA(cel);
          			return;
				}
			}
	    	manager.SetEnhanced(coordsArray);
		}
    }

    /// <summary>
    /// Sets the facing of the piece that just moved (mirrored after turn 0, normal after turn 1),
    /// then passes the turn and starts the next one through GetPieces. lockMove is released only
    /// after GetPieces returns, which may already have loaded end_game or handed a move to
    /// MovePlayerIA.
    /// </summary>
    public static void ChangeTurn() {
    	if (selected != null) {
	    	if (turn == 0) {
				selected.transform.localScale = new Vector2(-1, 1);
			} else if (turn == 1) {
				selected.transform.localScale = new Vector2(1, 1);
			}
	    	selected = null;
    	}
    	if (turn == 0) {
    		turn = 1;
    	}
    	else {
    		turn = 0;
    	}
    	manager.ClearBoard();
		manager.GetPieces();
    	lockMove = false;
    }

    /// <summary>
    /// Shows minutes and seconds as two digits each: 125.7 s gives 02:05. Minutes wraps at 60, so
    /// hours are dropped.
    /// </summary>
    private string FormatTime(float value) {
    	System.TimeSpan time = System.TimeSpan.FromSeconds(value);
        return string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
    }
}

/*
 * Picks the computer's move in draughts by depth-limited minimax with alpha-beta cutoffs over an
 * int board coded with WHITE through EMPTY. recursiveMiniMax gets each legal path from
 * generateMovements, plays it on a copy with execMovement, recurses for the opponent and scores
 * the leaves with evaluate, where positive favours BLACK. The depth is the difficulty level set in
 * Start. The chosen path comes back through the finalMovement field, which only the root call
 * writes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ComputerIA : MonoBehaviour {

    public const int WHITE = 1;
    public const int WHITE_KING = 2;

    public const int BLACK = 3;
    public const int BLACK_KING = 4;

    public const int EMPTY = 5;

    public static float INFINITY = Mathf.Infinity;
    public static int CHECKER = 100;
    public static int KING = 200;

    public static int POS = 1;
    public static int EDGE = 10;

    /// <summary>
    /// Exclusive upper bound of the random noise evaluate adds (0 to 9), so equal positions are
    /// ordered at random.
    /// </summary>
    public static int RANDOM_WEIGHT = 10;

    private int difficultLevel;

    private List<RulesValidator.Point> finalMovement;
    private RulesValidatorAI rulesValidator;
    private int maxDepth_nbr = 4;

    /// <summary>
    /// GameManager.Awake sets GameManager.manager before any Start runs. The validator is the same
    /// component GameManager uses, so each SetBoard here replaces its board.
    /// </summary>
    public void Start() {
        this.rulesValidator = GameManager.manager.GetComponent<RulesValidatorAI>();
        setDifficultLevel(MainMenu.difficultyLevel);
    }

    public void setDifficultLevel(int dl) {
        this.difficultLevel = dl;
        maxDepth_nbr = difficultLevel;
    }

    /// <summary>
    /// A man is worth 100 plus POS times a squared distance on the second index: a BLACK man at x 2
    /// adds 100 + 25, and a WHITE man at x 5 subtracts 100 + 25. A king is worth 200 less 10 for
    /// each board edge it touches, so a BLACK king in a corner adds 180.
    /// </summary>
    public float evaluate(int[,] board) {
        float total = 0.0f;
        for (int y = 0; y < Board.width; y++) {
            for (int x = 0; x < Board.height; x++) {
                switch (board[y, x]) {
                    case WHITE:
                        total -= CHECKER;
                        total -= POS * x * x;
                        break;
                    case WHITE_KING:
                        total -= KING;
                        if (y == 0 || y == 7) {
                            total += EDGE;
                        }
                        if (x == 0 || x == 7) {
                            total += EDGE;
                        }
                        break;
                    case BLACK_KING:
                        total += KING;
                        if (y == 0 || y == 7) {
                            total -= EDGE;
                        }
                        if (x == 0 || x == 7) {
                            total -= EDGE;
                        }
                        break;
                    case BLACK:
                        total += CHECKER;
                        total += POS * (7 - x) * (7 - x);
                        break;
                }
            }
        }
        total += UnityEngine.Random.Range(0, RANDOM_WEIGHT);
        return total;
    }

    /// <summary>
    /// Flattens every legal path of every piece of color into one list. SetBoard comes first so the
    /// queries read this board, not one left by an earlier call.
    /// </summary>
    public List<List<RulesValidator.Point>> generateMovements(int[,] board, int color) {
        List<List<RulesValidator.Point>> movementsList = new List<List<RulesValidator.Point>>();
        this.rulesValidator.SetBoard(board, color);
        List<RulesValidator.Point> coordsArray = rulesValidator.GetMoveablePieces(color);
        for (int i = 0; i < coordsArray.Count; i++) {
            List<List<RulesValidator.Point>> movements = rulesValidator.GetValidMovements(new RulesValidator.Point(coordsArray[i].x, coordsArray[i].y));
            for (int j = 0; j < movements.Count; j++) {
                movementsList.Add(movements[j]);
            }
        }
        return movementsList;
    }

    /// <summary>
    /// Empties the squares strictly between two diagonal points: from (2,2) to (5,5) it clears
    /// (3,3) and (4,4), and adjacent points clear nothing.
    /// </summary>
    public void removePiecesBetween(int[,] board, RulesValidator.Point p1, RulesValidator.Point p2) {
        int dirX = p2.x > p1.x ? 1 : -1;
        int dirY = p2.y > p1.y ? 1 : -1;

        int posX = p1.x + dirX;
        int posY = p1.y + dirY;

        while (posX != p2.x && posY != p2.y) {
            board[posX, posY] = EMPTY;
            posX += dirX;
            posY += dirY;
        }
    }

    /// <summary>
    /// Plays a path in place: the first point is the piece, the last is its destination, and pieces
    /// between consecutive points are captured. The destination is written before the start is
    /// emptied because it copies the start's value; reaching the far line writes a king instead.
    /// </summary>
    public void execMovement(int[,] board, List<RulesValidator.Point> movement, int player) {
        int count = movement.Count;
        if (makedDama(player, movement[count - 1])) {
            board[movement[count - 1].x, movement[count - 1].y] = (player == BLACK) ? BLACK_KING : WHITE_KING;
        } else {
            board[movement[count - 1].x, movement[count - 1].y] = board[movement[0].x, movement[0].y];
        }
        board[movement[0].x, movement[0].y] = EMPTY;

        for (int i = 1; i < movement.Count; i++) {
            removePiecesBetween(board, movement[i - 1], movement[i]);
        }
    }

    private bool makedDama(int player, RulesValidator.Point destiny) {
        // A man of the moving player is crowned on its far line: WHITE on line 7, BLACK on line 0.
        return (player == WHITE && destiny.x == 7) || (player == BLACK && destiny.x == 0);
    }

    public int opponent(int player) {
        return (player == WHITE) ? BLACK : WHITE;
    }

    /// <summary>
    /// Worst score for player, used as the starting best: +infinity for WHITE, which minimizes, and
    /// -infinity for BLACK. A side with no moves returns it, which scores as a loss.
    /// </summary>
    public float minimalScore(int player) {
        return (player == WHITE) ? INFINITY : -INFINITY;
    }

    public float maximalScore(int player) {
        return (player == WHITE) ? -INFINITY : INFINITY;
    }

    public List<RulesValidator.Point> miniMax(int[,] board, List<RulesValidator.Point> movement, int player) {
        recursiveMiniMax(board, 0, maxDepth_nbr, movement, player, INFINITY, -INFINITY);
        return finalMovement;
    }

    /// <summary>
    /// blackBest is the score BLACK is already assured of and whiteBest the one WHITE is; the
    /// remaining moves are skipped once they cross.
    /// </summary>
    public float recursiveMiniMax(int[,] board, int depth, int maxDepth,
        List<RulesValidator.Point> movement, int player,
        float whiteBest, float blackBest) {
        float score = 0.0f;
        float best;
        List<RulesValidator.Point> bestMovement = new List<RulesValidator.Point>();
        List<List<RulesValidator.Point>> validMovements = new List<List<RulesValidator.Point>>();
        int[,] tmpBoard = new int[Board.width, Board.height];

        if (depth == maxDepth) {
            best = evaluate(board);
        } else {
            validMovements = generateMovements(board, player);
            best = minimalScore(player);
            // A lone root move is returned without searching. Deeper down, a forced move extends
            // the horizon by one ply, only within this subtree because maxDepth is a parameter.
            switch (validMovements.Count) {
                case 0:
                    return best;
                case 1:
                    if (depth == 0) {
                        bestMovement = validMovements[0];
                        movement = bestMovement;
                        finalMovement = bestMovement;
                        return 0.0f;
                    } else {
                        maxDepth++;
                        break;
                    }
            }

            for (int i = 0; i < validMovements.Count; i++) {
                // A fresh copy for each move, so every sibling starts from the same position.
                tmpBoard = copyArray(board);
                execMovement(tmpBoard, validMovements[i], player);
                score = recursiveMiniMax(tmpBoard, depth + 1, maxDepth, new List<RulesValidator.Point>(), opponent(player), whiteBest, blackBest);
                // BLACK keeps the highest score, and a later equal score replaces the earlier one.
                // Once best reaches whiteBest, WHITE above would avoid this line, so the rest are
                // skipped.
                if (player == BLACK && score >= best) {
                    bestMovement = validMovements[i];
                    best = score;
                    if (best > blackBest) {
                        if (best >= whiteBest) {
                            break;
                        } else {
                            blackBest = best;
                        }
                    }
                }
                else if (player == WHITE && score <= best) {
                    bestMovement = validMovements[i];
                    best = score;
                    if (best < whiteBest) {
                        if (best <= blackBest) {
                            break;
                        } else {
                            whiteBest = best;
                        }
                    }
                }
            }
        }

        movement = bestMovement;

        if (depth == 0) {
            finalMovement = bestMovement;
        }
        return best;
    }

    private int[,] copyArray(int[,] arr) {
        int[,] c = new int[Board.width, Board.height];
        for (int i = 0; i < Board.width; i++) {
            for (int j = 0; j < Board.height; j++) {
                c[i, j] = arr[i, j];
            }
        }
        return c;
    }
}

/*
 * Owns the puzzle board, a 7-column grid indexed [row, column] where even columns hold 5 pieces
 * and odd columns 4, sitting half a row higher. Pieces come from a widget pool and take their type
 * from the reserve queue first, then a weighted random pick. After pieces leave the grid through
 * RemovePiece, PackPieces slides the rest down and refills the top. Show and Hide only change the
 * LockManager, which was given this container as its handler; its Lock and Unlock darken or
 * restore every piece.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Puzzle {

public class PieceContainer : SingletonMonoBehaviour<PieceContainer>, LockManager.Handler {

	public const int MAX_HEIGHT = 5;
	public const int MAX_WIDTH	= 7;
	public const int PIECE_DROP_OFFSET = 2;
	public const float UNIT_SIZE = 100;
	public const float PIECE_HEIGHT = 97;
	public const float PIECE_WIDTH  = 118;

	public const float HEIGHT_SIZE = MAX_HEIGHT * PIECE_HEIGHT;
	public const float WIDTH_SIZE  = MAX_WIDTH  * PIECE_WIDTH;
	public const float ERASE_WAIT_TIME = 0.1f;

    [SerializeField] private GameObject PiecePrefab;
	[SerializeField] private GameObject pointerPrefab;

	public Master.WaveBlock blockWeight { get; set; }

	public IDictionary<Point, int> restore;
	/// <summary>
	/// Types queued here are used, in order, before any random pick for the next created pieces.
	/// </summary>
	public Queue<Piece.Type> reservedQueue = new Queue<Piece.Type>();

    /// <summary>
    /// Row 4 of every odd column is never used, since those columns are one shorter.
    /// </summary>
    private Piece[,] pieces = new Piece[MAX_HEIGHT, MAX_WIDTH];

	private LockManager lockManager;
	private Pointer _pointer;

    void Awake() {
		lockManager = GetComponent<LockManager>();
		lockManager.SetHandler(this);
    }

	public void ReservePiece(Piece.Type p) { reservedQueue.Enqueue(p); }

	public void Show() { lockManager.Unlock(); }
	public void Hide() { lockManager.Lock(); }

	public void Lock() { HideAllPieces(); }
	public void Unlock() { ShowAllPieces(); }
	public bool IsLocked() { return lockManager.IsLocked(); }

	public void SpawnPieces() {
		foreach (var p in PiecePoints()) {
        	var piece = RandomCreatePiece(p, p);
			piece.Move();
		}
		// The board is left locked after spawning; Reset calls Show to unlock it again.
		Hide();
	}

	/// <summary>
	/// Yields every valid slot column by column, bottom to top, so loops built on it skip row 4 of
	/// odd columns.
	/// </summary>
	private IEnumerable<Point> PiecePoints() {
        for (var x = 0; x < MAX_WIDTH; x++) {
			var height = GetColumnHeight(x);
            for (var y = 0; y < height; y++) {
				yield return new Point(x, y);
            }
        }
	}

	private IEnumerable<Piece> Pieces() {
		return PiecePoints().Select(p => GetPiece(p)).Where(p => p != null);
	}

	public void Reset() {
		foreach (var p in Pieces()) {
			p.Release(0f);
		}
		SpawnPieces();
		Show();
	}
	
    /// <summary>
    /// Shuffles active non-obstacle pieces with a fresh Random and converts up to count of them,
    /// leaving at least 15 unconverted: with 20 candidates and count 8 only 5 change, and with 15
    /// or fewer none do. The sound plays either way.
    /// </summary>
    public void MakeObstaclePieces(int count = 1) {

		var gen = new System.Random();
		var blocks = Pieces()
						.Where(p => p.gameObject.activeSelf && !p.IsObstacle())
						.OrderBy(e => gen.Next())
						.ToList();

		for (int i = 0; i < Mathf.Min(blocks.Count-15, count); i++) {
			blocks[i].SetType(Piece.Type.Obstacle);
		}

		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("se047");
		return;
    }

    public void CleanObstacles() {
        foreach (var obstacle in Pieces().Where(p => p.IsObstacle())) {
            obstacle.Break();
        }
    }

    public void ChangePiece(Point point, Piece.Type type) {
        var target = GetPiece(point);
		target.SetType(type);
    }
	
    public void ChangePieces(Piece.Type from, Piece.Type to) {
		foreach (var piece in Pieces().Where(p => p.type == from)) {
			piece.SetType(to);
			piece.PlayChangeEffect();
		}
	}

    /// <summary>
    /// Example for a column of height 5 with nulls at rows 1 and 3: row 2 drops to 1, row 4 drops
    /// to 2, holes ends at 2, and new pieces are made for rows 3 and 4.
    /// </summary>
    public void PackPieces() {
        for (var x = 0; x < MAX_WIDTH; x++) {
            var holes = 0;
			var height = GetColumnHeight(x);
            for (var y = 0; y < height; y++) {
                // Each empty slot adds a hole; each piece above drops by the number of holes seen
                // so far in this column.
                if (pieces[y, x] == null) {
                    pieces[y, x] = null;
					holes++;
				} else if (holes > 0) {
                    var piece = pieces[y, x];
                    pieces[y-holes, x] = piece;
                    pieces[y, x] = null;
                    piece.point = new Point(x, y-holes);
					piece.Move();
                }
            }

            for (var i = holes; i > 0; i--) {
                // The top slots, one for each hole, must be empty after the slide. Anything there
                // means the grid and the pieces' points have drifted apart.
                var y = height-i;
                if (pieces[y, x] != null) throw new UnityException();
                // The new piece is initialised PIECE_DROP_OFFSET rows above its target slot while
                // its point is already the target, and Move is then called on it.
                var p = RandomCreatePiece(new Point(x, y+PIECE_DROP_OFFSET), new Point(x, y));
				p.Move();
            }
        }
    }

	public void HideAllPieces() {
        foreach (var p in Pieces()) {
			p.Darken();
        }
	}

	private void ShowAllPieces() {
		// Every piece gets a 70 by 70 collider again when the board unlocks.
		var size = new Vector3(70f, 70f);
        foreach (var p in Pieces()) {
            p.Show();
			p.SetColliderSize(size);
        }
	}

    public Piece GetPiece(Point point) {
		// Out-of-range points, including row 4 of odd columns, give null rather than an index
		// error, so callers can pass neighbour points that fall off the board.
		if (point.x < 0 || MAX_WIDTH <= point.x || point.y < 0 || GetColumnHeight(point.x) <= point.y) return null;
        return pieces[point.y, point.x];
    }

    private Piece RandomCreatePiece(Point init, Point dst) {
		// blockWeight must be set before any piece is made while the reserve queue is empty.
		var type = reservedQueue.Count > 0 ? reservedQueue.Dequeue() : blockWeight.RandomSelect();
        return CreatePiece(init, dst, type);
    }

	private Piece CreatePiece(Point init, Point dst, Piece.Type pieceType) {

		var obj = SingletonMonoBehaviour<WidgetPool>.Instance.GetWidget(PiecePrefab, gameObject);
		var piece = obj.GetComponent<Piece>();
        // The slot is claimed at the destination at once, while the piece starts at init; a piece
        // already in that slot is overwritten in the grid without being released.
        pieces[dst.y, dst.x] = piece;

        piece.Init(this, init, pieceType);
        piece.point = dst;
        return piece;
    }

	public void RemovePiece(Piece piece) {
		var p = piece.point;
		pieces[p.y, p.x] = null;
	}

	/// <summary>
	/// Column 3 maps to x 0 and each column steps 250/3, so column 0 is -250 and column 6 is 250;
	/// rows step PIECE_HEIGHT and odd columns rise by 48.5. Example: (1, 2) gives about (-166.7,
	/// 242.5).
	/// </summary>
	public static Vector3 PointToPosition(Point p) {
        const float width = 3;
        float x = (p.x - width) / width * 250;
        float y = PIECE_HEIGHT * p.y;
        y += 48.5f * (p.x % 2);
        return new Vector3(x, y);
    }

    /// <summary>
    /// A negative x would give 6, since % keeps the sign, but GetPiece rejects negative x before
    /// calling this.
    /// </summary>
    private int GetColumnHeight(int x) {
		return MAX_HEIGHT - (x % 2);
    }

	/// <summary>
	/// The pointer is created as a child on first use and reused after that.
	/// </summary>
	public Pointer GetPointer() {
		if (_pointer == null) {
			var obj = NGUITools.AddChild(gameObject, pointerPrefab);
			_pointer = obj.GetComponent<Pointer>();
		}
		return _pointer;
	}
}
}

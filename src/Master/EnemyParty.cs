/*
 * Describes one enemy placement: which Enemy it uses, its hp, attack, defense, attack timing, 3D
 * position, gauge position and weak and resisted block types, keyed by enemyPartyId.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Master;

namespace Master {
	public class EnemyParty : JsonDataCollection<EnemyParty>, IndexedData, JsonSerializable {
	
	private static IDictionary<long, EnemyParty> collection;

	[JsonField] public long enemyPartyId { get; private set; }
	[JsonField] public long enemyId { get; private set; }
	[JsonField] public long hp { get; private set; }
	[JsonField] public long atk { get; private set; }
	[JsonField] public long def { get; private set; }
	[JsonField] public long atkTime { get; private set; }
	[JsonField] public long pointX { get; private set; }
	[JsonField] public long pointY { get; private set; }
	[JsonField] public long pointZ { get; private set; }
	[JsonField] public long gaugePosition { get; private set; }
	[JsonField] public long weakBlockId { get; private set; }
	[JsonField] public long resistBlockId { get; private set; }

	/// <summary>
	/// Parse keeps the whole source row here as JSON text before reading the fields.
	/// </summary>
	public string jsonText { get; private set; }

	Enemy _enemy;
	/// <summary>
	/// The enemy is looked up once and cached in _enemy; if the lookup returns null, the next read
	/// tries again.
	/// </summary>
	public Enemy enemyMaster { get { return _enemy ?? (_enemy = JsonDataCollection<Enemy>.Find(enemyId)); }}
	/// <summary>
	/// The stored id is narrowed to int and cast to the puzzle piece type, so it must follow that
	/// enum's numbering.
	/// </summary>
	public Puzzle.Piece.Type weakType { get { return (Puzzle.Piece.Type)(int)weakBlockId; } }
	public Puzzle.Piece.Type resistType { get { return (Puzzle.Piece.Type)(int)resistBlockId; } }

	public EnemyParty () { }

	public static void Load(string text) {
		collection = new Dictionary<long, EnemyParty>();
		Load(text, collection);
	}

	public long GetKey() {
		return enemyPartyId;
	}

	public void Parse(IDictionary jsonObj) {
		jsonText = MiniJSON.Json.Serialize(jsonObj);
		ParseJson(jsonObj, this);
	}

	public Vector3 Position() {
		return new Vector3(pointX, pointY, pointZ);
	}
}
}

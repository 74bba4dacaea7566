using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Network side of the game: pumps the receipt sockets on the main thread and asks the ranking
/// server (/setting/game/ranking_server_url) for the graves leaderboard.
/// </summary>
public class NetEventHandler : MonoBehaviour
{
	public static NetEventHandler instance;

	public static event Action<RankListRoot> scoresLoaded;
	public static event Action<string> scoresRetrieveFailed;

	/// <summary>
	/// The ranking reply; the field names are its JSON keys.
	/// </summary>
	public class Rank
	{
		public string _name;
		public int _rank;
		public long _score;
	}

	public class RankListRoot
	{
		public List<Rank> _rankList = new List<Rank>();
		public int _rank;
		public long _score;
	}

	protected List<BrirarenSocket> _brirarenSockets = new List<BrirarenSocket>();

	void Awake()
	{
		instance = this;
	}

	void Update()
	{
		BrirarenSocket[] sockets;
		lock( _brirarenSockets )
			sockets = _brirarenSockets.ToArray();

		foreach( BrirarenSocket socket in sockets )
			socket.Update();
	}

	public void AddBrirarenSocket( BrirarenSocket brirarenSocket )
	{
		lock( _brirarenSockets )
			_brirarenSockets.Add( brirarenSocket );
	}

	/// <summary>
	/// Called from the socket's own thread when it disconnects.
	/// </summary>
	public void RemoveBrirarenSocket( BrirarenSocket brirarenSocket )
	{
		lock( _brirarenSockets )
			_brirarenSockets.Remove( brirarenSocket );
	}

	/// <summary>
	/// Sends the player's best score and asks for the top of the leaderboard; the reply comes
	/// through scoresLoaded, a failure through scoresRetrieveFailed.
	/// </summary>
	public void RequestRankingScores( string leaderboardName, int best )
	{
		string url = string.Format( "{0}/RequestRankingScores?board={1}&uid={2}&name={3}&score={4}",
			Constants.rankingServerURL, Uri.EscapeDataString( leaderboardName ), Uri.EscapeDataString( RalratiaHelper.getDeviceUUID() ),
			Uri.EscapeDataString( SaveData.GetPlayerName() ), best );
		StartCoroutine( RequestRanking( url ) );
	}

	protected IEnumerator RequestRanking( string url )
	{
		WWW www = new WWW( url );
		yield return www;

		RankListRoot root = null;
		string error = www.error;
		if( string.IsNullOrEmpty( error ) )
		{
			try {
				root = LitJson.JsonMapper.ToObject<RankListRoot>( www.text );
			} catch( Exception e ) {
				error = e.Message;
			}
		}

		if( null != root && null != root._rankList )
		{
			if( null != scoresLoaded ) scoresLoaded( root );
		}
		else if( null != scoresRetrieveFailed )
		{
			scoresRetrieveFailed( string.IsNullOrEmpty( error ) ? "empty ranking" : error );
		}
	}
}

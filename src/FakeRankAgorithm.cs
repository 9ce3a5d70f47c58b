using UnityEngine;
using DatabaseExporter;
using System.Collections.Generic;

public class FakeRankAgorithm
{
	private FakeRankAgorithm()
	{
	}
	protected static FakeRankAgorithm _inst = null;
	public static FakeRankAgorithm Instance
	{
		get
		{
			if( _inst == null )
			{
				_inst = new FakeRankAgorithm();
			}
			return _inst;
		}
	}

	// Name = FN + SN.
	public string GenerateName()
	{
		// The first and second name parts are drawn from independent random records.
		int totalFN = DataBaseManager.Instance.FakeNameDataRecords.Count;
		string firstName = DataBaseManager.Instance.FakeNameDataRecords[Random.Range(0, totalFN)].FirstName;
		string secondName = DataBaseManager.Instance.FakeNameDataRecords[Random.Range(0, totalFN)].SecondName;

		return firstName + secondName;
	}

	/// <summary>
	/// The rank is higher for fewer stars. For example, 100 stars gives ceil(9^2.5) = 243, and 108
	/// stars gives rank 1. Star counts above 109 give a negative base, and Pow with a fractional
	/// exponent returns NaN.
	/// </summary>
	public int GenerateOrderByStars(int stars)
	{
		return Mathf.CeilToInt( Mathf.Pow( 109 - stars, 2.5f ) );
	}

	public int GenerateTatolScore(int stars)
	{
		// For example, 10 stars gives 8200 to 8299.
		return 6200 + stars * 200 + Random.Range(0, 100);
	}

	/// <summary>
	/// Generates all fake rank data.
	/// </summary>
	/// <param name="player">Player.</param>
	/// <param name="rankList">Rank list.</param>
	public void GenerateAllFakeRankData(ref RankArchive player, ref List<RankArchive> rankList)
	{
		int stars = Player.Instance.GetAllStarCount();

		player.Rank = GenerateOrderByStars(stars);
		player.Score = GenerateTatolScore(stars);

		// Normally 9 rows are above the player and 11 below (up + 1). Near the top, rows above are
		// limited to Rank-1 and the rows below grow to keep 20 rows in total.
		int down = 9, up = 10;
		// 9 down and 11 up in public rank Rule.
		if( player.Rank < 9)
		{
			down = player.Rank - 1;
			up += (10 - player.Rank);
		}
		int score = player.Score;
		rankList.Clear();

		// down rank-player.
		for( int i = 1; i <= down; ++ i)
		{
			RankArchive upRank = new RankArchive();
			GenerateUpRank(ref upRank, score, player.Rank - i);
			score = upRank.Score;
			// Inserting at the front keeps the list ordered by rank, with scores rising toward
			// rank 1.
			rankList.Insert(0, upRank);
		}

		// player-up rank.
		score = player.Score;
		// The loop runs up + 1 times, so 11 rows below by default.
		for( int i = 1; i <= up + 1; ++ i)
		{
			RankArchive downRank = new RankArchive();
			GenerateDownRank(ref downRank, score, player.Rank + i);
			score = downRank.Score;
			rankList.Add(downRank);
		}
	}



	/// <summary>
	/// Generates up rank data.
	/// RandomScore = [1 ~ 10]
	/// </summary>
	/// <param name="uper">Uper.</param>
	/// <param name="score">Score.</param>
	/// <param name="rank">Rank.</param>
	private void GenerateUpRank(ref RankArchive uper, int score, int rank)
	{
		uper.Name = GenerateName();
		uper.Icon = Random.Range(1, 6);
		uper.Rank = rank;
		uper.Score = score + Random.Range(1, 11);
	}

	/// <summary>
	/// Generates down rank data.
	/// RandomScore = [1 ~ 10]
	/// </summary>
	/// <param name="down">Down.</param>
	/// <param name="score">Score.</param>
	/// <param name="rank">Rank.</param>
	private void GenerateDownRank(ref RankArchive down, int score, int rank)
	{
		down.Name = GenerateName();
		down.Icon = Random.Range(1, 6);
		down.Rank = rank;
		down.Score = score - Random.Range(1, 11);
	}
}

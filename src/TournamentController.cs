/*
 * Runs an eight-member single-elimination tournament: one human entry plus seven computer
 * opponents whose difficulties come from a per-type table, and keeps per-type medal tallies in a
 * file. A lazily created shared instance loads those tallies once through Init. Progress is held
 * in the tournament's match counter and each member's wins and prevRank, and ParticipantsForRound
 * groups members by those counts. Each round, AdvanceToNextRound simulates the computer-only
 * pairings and bumps the counter, and ReportHumanScore records the human's match and saves a medal
 * once the run ends in the top three.
 */
using UnityEngine;
using System.Collections.Generic;
using ProtoModels;

public class TournamentController
{
    TournamentDAO tournament;
    public TournamentScoreDAO scores;

    public TournamentController()
    {
    }

	private static string ScoresFilename = "tournamentScores.bytes";
    private static TournamentController instance_ = null;
    /// <summary>
    /// One row per tournament type (out-of-range types are clamped to the nearest row), each with
    /// seven opponent difficulties in the order opponents join the participant list.
    /// </summary>
    private static int[][] difficulties = new int[][]{new int[]{0, 0, 0, 1, 1, 2, 2},
													  new int[]{0, 1, 1, 1, 2, 2, 2},
													  new int[]{1, 1, 2, 2, 2, 2, 2}};
															   
    public enum RoundTag 
    {
        QuarterFinals,
        SemiFinals,
        Finals,
        ThirdPlacePlayoff
    }
    public enum Tournaments
    {
        Friendly,
        WorldChampionship,
        Olympics,
    }
    /// <summary>
    /// The first access builds the instance and runs Init, so the score file is read before any
    /// caller can touch scores.
    /// </summary>
    public static TournamentController instance 
    {
        get 
        {
            if (instance_ == null)
            {
                instance_ = new TournamentController();
                instance_.Init();
            }
            return instance_;
        }
    }

    public bool IsTournamentCreated()
    {
        return tournament != null && tournament.participants != null;
    }

    public void CreateTournament(int tournamentType, int flag)
    {
        CreateTournament(tournamentType, flag, "ArcherySceen3", "TournamentPositionsSemi", "TournamentPositionsQuarter", "TournamentPositionsThirdPlace", "TournamentPositionsFinals", "TournamentType" + tournamentType);        
    }

    public string StageName()
    {
        return tournament.stage;
    }

    public string ButtonName()
    {
        return tournament.buttonName;
    }

    public void CreateTournament(int tournamentType, int flag, string stage, string semiName, string quarterName, string thirdPlaceName, string finalsName, string buttonName)
    {
        tournament = new TournamentDAO();
        tournament.participants = new List<LeagueMemberDAO>();
        tournament.buttonName = buttonName;
        tournament.tournamentType = tournamentType;
        tournament.stage = stage;
        tournament.semiName = semiName;
        tournament.quarterName = quarterName;
        tournament.tirdPlaceName = thirdPlaceName;
        tournament.finalsName = finalsName;

        // For example, type 5 clamps to 2 and uses the hardest row.
        int[] opponentDifficulties = difficulties[Mathf.Clamp(tournamentType, 0, difficulties.Length - 1)];

        LeagueMemberDAO human = new LeagueMemberDAO();
        human.flag = flag;
        human.isHuman = true;
        // The human goes in first, and every method that reads participants[0] or a filtered
        // list's first entry relies on that.
        tournament.participants.Add(human);

        int i = 0;
        foreach (int opponentDifficulty in opponentDifficulties)
        {
            LeagueMemberDAO opponent = new LeagueMemberDAO();
            // Flags are handed out in order from 0, skipping the human's. With flag 2, opponents
            // get 0, 1, 3, 4, 5, 6, 7, wrapping at the number of flag files.
            if (i == flag)
            {
                i = (i + 1) % GameConstants.Instance.FlagsFilenames.Length;
            }
            opponent.flag = i;
            opponent.difficulty = opponentDifficulty;
            i = (i + 1) % GameConstants.Instance.FlagsFilenames.Length;

            tournament.participants.Add(opponent);
        }
    }

    public bool isTournamentComplete()
    {
        LeagueMemberDAO human = humanPlayer();
        // Done after three counted matches, or after at least one if the human still has no wins.
        return tournament.machesPlayed > 2 || (tournament.machesPlayed >= 1 && human.wins == 0);
    }

    /// <summary>
    /// Returns the next opponent, or null if there's no next opponent for the man
    /// Relies on your state to determine your opponent.
    /// </summary>
    public LeagueMemberDAO NextOpponent()
    {
        LeagueMemberDAO human = humanPlayer();
        // Filtered lists keep participant order, so the human is entry 0 and the member listed
        // after it is taken as the opponent.
        List<LeagueMemberDAO> participants = ParticipantsForRound(human.wins, true);
        if (participants.Count < 2)
        {
            return null;
        }
        return participants[1];
    }

    public int CurrentRound()
    {
        if (tournament == null)
        {
            return 0;
        }
        return tournament.machesPlayed;
    }

    public int humanRanking()
    {
        // 0 means gold, 1 silver, 2 bronze, 3 a semifinal loss, and 8 everything else.
        if (!isTournamentComplete())
        {
            return 8;
        }

        LeagueMemberDAO human = humanPlayer();

        // First round eliminated -> Quarterfinals
        if (human.wins == 0) { return 8; }

        // Second round eliminated -> Semifinals
        if (human.wins == 1) { return 3; }

        // prevRank holds the wins from before the last match. Two wins with prevRank 1 means the
        // human lost the semifinal and won the third-place match.
        if (human.wins == 2 && human.prevRank == 1) { return 2; }

        // Two wins with prevRank 2 means the human reached the final and lost it.
        if (human.wins == 2 && human.prevRank == 2) { return 1; }

        if (human.wins == 3) { return 0; }

        return 8;
    }

    public LeagueMemberDAO humanPlayer()
    {
        if (tournament == null)
        {
            return null;
        }
        return tournament.participants[0];
    }

    public void ReportHumanScore(int humanScore, int opponentScore)
    {
        // A tie counts as a win for the human.
        bool humanWin = humanScore >= opponentScore;
        LeagueMemberDAO human = humanPlayer();
        List<LeagueMemberDAO> participants = ParticipantsForRound(human.wins, true);

        // Each side's win count is copied into prevRank before the result is applied, so
        // humanRanking can tell which match was played last.
        human.prevRank = human.wins;
        participants[1].prevRank = participants[1].wins;
        if (humanWin)
        {
            human.wins++;
        }
        else
        {
            if (participants.Count < 2)
            {
                return;
            }
            participants[1].wins++;
        }

        int rank = humanRanking();
        // A rank of 3 or 8 earns no medal and skips the save.
        if (isTournamentComplete() && rank < 3)
        {
            // A type outside the enum counts for the friendly tally, as its token does.
            ScoreDAO tourneyScore = scoreForTournament(tournament.tournamentType) ?? scoreForTournament((int)Tournaments.Friendly);
            if (rank == 0)
            {
                tourneyScore.gold++;
            }
            else if (rank == 1)
            {
                tourneyScore.silver++;
            }
            else if (rank == 2)
            {
                tourneyScore.bronze++;
            }
            Save();
        }
    }

    public string TokenFilenameForCurrentTournament()
    {
        Tournaments t = Tournaments.Friendly;
        if (tournament != null)
        {
            // The cast is unchecked; values outside the enum fall to the friendly token through
            // the default branch.
            t = (Tournaments)tournament.tournamentType;
        }

        return TokenFilenameForTournament(t);
    }

    public string NameForCurrentRound()
    {
        RoundTag tag = CurrentRoundTag();
        switch (tag)
        {
            case RoundTag.QuarterFinals:
                return "Quarter Finals";
            case RoundTag.SemiFinals:
                return "Semi Finals";
            case RoundTag.ThirdPlacePlayoff:
                return "Third Place Playoffs";
        }

        return "Finals";
    }

    public RoundTag CurrentRoundTag()
    {
        LeagueMemberDAO human = humanPlayer();
        int round = CurrentRound();
        if (round == 0)
        {
            return RoundTag.QuarterFinals;
        }
        else if (round == 1)
        {
            return RoundTag.SemiFinals;
        }
        else if (round == 2 && human.wins == 2)
        {
            return RoundTag.Finals;
        }
        else if (round == 2 && human.wins < 2)
        {
            return RoundTag.ThirdPlacePlayoff;
        }
        // Counters past 2 fall back to quarter finals.
        return RoundTag.QuarterFinals;
    }

    public string CurrentLevelLocation()
    {
        switch (CurrentRoundTag())
        {
            case RoundTag.QuarterFinals:
                return tournament.quarterName;
            case RoundTag.SemiFinals:
                return tournament.semiName;
            case RoundTag.Finals:
                return tournament.finalsName;
            case RoundTag.ThirdPlacePlayoff:
            // Any tag other than the first three also maps to the third-place location.
            default:
                return tournament.tirdPlaceName;
        }
    }

    public void AdvanceToNextRound()
    {
        if (tournament == null)
        {
            return;
        }

        if (isTournamentComplete())
        {
            return;
        }
        // Members whose wins equal the match count are paired in list order: 0 with 1, 2 with 3,
        // and so on.
        List<LeagueMemberDAO> participants = ParticipantsForRound(tournament.machesPlayed, true);
        // An odd count stops the call without counting a match. If the human's round-0 win is
        // reported first, seven members stay at zero wins and nothing advances.
        if (participants.Count % 2 != 0)
        {
            return;
        }
        for (int i = 0; i < participants.Count / 2; i++)
        {
            LeagueMemberDAO team0 = participants[2 * i];
            LeagueMemberDAO team1 = participants[2 * i + 1];
            // The human's pairing is skipped, because its result comes only through
            // ReportHumanScore.
            if (team0.isHuman || team1.isHuman)
            {
                continue;
            }

            LeagueMemberDAO winner = LeagueController.WinnerOfMatch(team0, team1);
            winner.prevRank = winner.wins;
            winner.wins++;
            // The loser's wins stay the same, but prevRank is refreshed so both members reflect
            // the same round.
            LeagueMemberDAO loser = winner == team0? team1 : team0;
            loser.prevRank = loser.wins;
        }

        tournament.machesPlayed++;
    }

    /// Finding participants.  Determined by how many games (wins) you've won so far,
    public List<LeagueMemberDAO> ParticipantsForRound(int round, bool exact)
    {
        return ParticipantsForRound(round, exact, false);
    }

    /// <summary>
    /// With exact set, members whose count equals round are kept. Otherwise members at or above it
    /// are kept. usePrevRound counts from prevRank instead of wins.
    /// </summary>
    public List<LeagueMemberDAO> ParticipantsForRound(int round, bool exact, bool usePrevRound)
    {
        List<LeagueMemberDAO> rv = new List<LeagueMemberDAO>();
        foreach (LeagueMemberDAO member in tournament.participants)
        {
            int roundNum = usePrevRound? member.prevRank: member.wins;
            if (exact)
            {
                if (roundNum == round)
                {
                    rv.Add(member);
                }
            }
            else
            {
                if (roundNum >= round)
                {
                    rv.Add(member);
                }
            }
        }

        return rv;
    }

    public static string TokenFilenameForTournament(Tournaments tournament)
    {
        switch (tournament)
        {
            case Tournaments.WorldChampionship: return "world-button.png";
            case Tournaments.Olympics: return "olympic-button.png";
            case Tournaments.Friendly:
            default:
                return "friendly-button.png";
        }
    }

    private void Init()
    {
        // A failed load starts an empty tally list instead of keeping the out value.
        if (!ProtoIO.LoadFromFile<TournamentScoreDAO>(ScoresFilename, out scores))
		{
			scores = new TournamentScoreDAO();
			scores.participants = new List<ScoreDAO>();
		}

        ScoreDAO score = null;
        // Adds a zero tally for every enum value that has none, so scoreForTournament finds an
        // entry for each defined type.
        foreach (Tournaments type in System.Enum.GetValues(typeof(Tournaments)))
        {
            if (scoreForTournament((int)type) == null)
            {
                score = new ScoreDAO();
                score.tournamentType = (int)type;
                scores.participants.Add(score);
            }
        }

        // Saving here writes any tallies that were just added back to the file at once.
        Save();
    }

    public ScoreDAO scoreForTournament(int type)
    {
        // Returns the first tally whose type matches, or null when there is none.
        return scores.participants.Find(delegate(ScoreDAO score) 
        {
            return score.tournamentType == type;
        });
    }

    public void Save()
    {
        ProtoIO.SaveToFile<TournamentScoreDAO>(ScoresFilename, scores);
    }
}

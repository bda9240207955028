/*
 * Fetches and submits leaderboard data over HTTP with Unity WWW coroutines. Each public method
 * only starts a coroutine. The coroutine waits for the response, parses the text body and then
 * raises one of the events, so listeners must subscribe before the call and receive results on a
 * later frame. Replies are read as records separated by ';' whose fields are separated by '#'. The
 * event argument classes and the Point and Achievement records carry the parsed results to
 * listeners.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

using System;

public class Online : MonoBehaviour {
    /// <summary>
    /// The {0} and {1} placeholders are filled by string.Format with the user id, the escaped name,
    /// the escaped achievement list or the point total.
    /// </summary>
    private const string _addUserUrl = "http://www.mibetia.com/partyHard/partyHard.php?method=addUser&name={0}";
    private const string _addAchievementUrl = "http://www.mibetia.com/partyHard/partyHard.php?method=addAchievement&idUser={0}&idAchievement={1}";
    private const string _addPointsUrl = "http://www.mibetia.com/partyHard/partyHard.php?method=addPoints&idUser={0}&points={1}";
    private const string _getAchievementsUrl = "http://www.mibetia.com/partyHard/partyHard.php?method=getAchievements";
    private const string _getPointsUrl = "http://www.mibetia.com/partyHard/partyHard.php?method=getPoints";

	public event EventHandler<AddUserEventArgs> UserAdded;
	public event EventHandler AchievementAdded;
    public event EventHandler<PointsLoadedEventArgs> PointsAdded;
    public event EventHandler<AchievementsLoadedEventArgs> AchievementsLoaded;
    public event EventHandler<PointsLoadedEventArgs> PointsLoaded;

	public void AddUser(string name){
		StartCoroutine(addUser(name));
	}

	public void AddAchievement(int idUser, int[] idAchievement){
        StartCoroutine(addAchievement(idUser, idAchievement));
	}

    public void AddPoints(int idUser, long points)
    {
		StartCoroutine(addPoints(idUser, points));
	}

    public void GetAchievements()
    {
		StartCoroutine(getAchievements());
    }

	public void GetPoints(){
		StartCoroutine(getPoints());
	}

    /// <summary>
    /// A body such as "3#10#4;5#2#1" yields two Achievements, the first with IdAchievement 3, Total
    /// 10 and Users 4. RemoveEmptyEntries drops a trailing ';'.
    /// </summary>
    private IEnumerator getAchievements()
    {
        WWW method = new WWW(_getAchievementsUrl);
        yield return method;

        List<Achievement> achievements = new List<Achievement>();

        string[] results = method.text.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        foreach (string result in results)
        {
            string[] achievementsArray = result.Split("#".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            achievements.Add(new Achievement(int.Parse(achievementsArray[0]), int.Parse(achievementsArray[1]), int.Parse(achievementsArray[2])));
        }

        AchievementsLoaded(this, new AchievementsLoadedEventArgs(achievements));

    }

    /// <summary>
    /// Each record is id#name#points, so "7#abc#120" becomes Point(7, "abc", 120) with Position
    /// left at 0. The event args then sort the list by points.
    /// </summary>
    private IEnumerator getPoints()
    {
        WWW method = new WWW(_getPointsUrl);
        yield return method;

        List<Point> points = new List<Point>();

        string[] results = method.text.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        foreach (string result in results)
        {
            string[] pointsArray = result.Split("#".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            points.Add(new Point(int.Parse(pointsArray[0]), pointsArray[1], long.Parse(pointsArray[2])));
        }

        PointsLoaded(this, new PointsLoadedEventArgs(points));

    }

    /// <summary>
    /// The ids are joined with ';', so [4, 9] becomes "4;9", and are URL-escaped as a single
    /// parameter. With an empty array no request is sent, but AchievementAdded is still raised so
    /// the caller still gets its callback.
    /// </summary>
    private IEnumerator addAchievement(int userId, int[] achievementIds)
    {
        if (achievementIds.Length > 0)
        {
            string achievements = string.Empty;

            foreach (int idAchievement in achievementIds)
            {
                achievements += achievements == string.Empty ? idAchievement.ToString() : ";" + idAchievement.ToString();
            }

            WWW method = new WWW(string.Format(_addAchievementUrl, userId.ToString(), WWW.EscapeURL(achievements)));
            yield return method;
        } 

        AchievementAdded(this, EventArgs.Empty);

    }

    /// <summary>
    /// Sends the point total, then parses the reply as id#name#points#position records. The fourth
    /// field fills Point.Position, and the records are raised through PointsAdded.
    /// </summary>
    private IEnumerator addPoints(int userId, long points)
    {
        WWW method = new WWW(string.Format(_addPointsUrl, userId.ToString(), points.ToString()));
        yield return method;

        List<Point> pointsList = new List<Point>();

        string[] results = method.text.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        foreach (string result in results)
        {
            string[] pointsArray = result.Split("#".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            pointsList.Add(new Point(int.Parse(pointsArray[0]), pointsArray[1], long.Parse(pointsArray[2]),int.Parse(pointsArray[3])));
        }



        PointsAdded(this, new PointsLoadedEventArgs(pointsList));
    }

    /// <summary>
    /// A reply that parses as an integer is taken as the new user id and reported as Done. Any
    /// other reply, including an empty or error body, is reported as Duplicated with id -1.
    /// </summary>
    private IEnumerator addUser(string name)
    {
        WWW method = new WWW(string.Format(_addUserUrl, WWW.EscapeURL(name)));
        yield return method;

        int userId = -1;
        if (!int.TryParse(method.text, out userId))
        {
            UserAdded(this, new AddUserEventArgs(AddUserResult.Duplicated, -1));
        }
        else
        {
            UserAdded(this, new AddUserEventArgs(AddUserResult.Done, userId));
        }
    }

}

public class AddUserEventArgs : EventArgs
{
    public AddUserEventArgs(AddUserResult result, int userId)
    {
        Result = result;
        UserId = userId;
    }

    public int UserId { get; private set; }

    public AddUserResult Result { get; private set; }
}

public class AchievementsLoadedEventArgs : EventArgs
{
    public AchievementsLoadedEventArgs(List<Achievement> achievements)
    {
        Achievements = achievements;
    }

    public List<Achievement> Achievements { get; private set; }
}

/// <summary>
/// Stores a copy of the list sorted by Points in descending order, so 50, 120, 80 becomes 120, 80,
/// 50. OrderByDescending is stable, so ties keep their order, and the caller's list is not
/// reordered.
/// </summary>
public class PointsLoadedEventArgs : EventArgs
{
    public PointsLoadedEventArgs(List<Point> points)
    {
        Points = points.OrderByDescending(x => x.Points).ToList();
    }

    public List<Point> Points { get; private set; }
}

public class MaxScoreEventArgs : EventArgs
{
    public MaxScoreEventArgs(int maxPoints, int currentPointsRank)
    {
        MaxPoints = maxPoints;
        CurrentPointsRank = currentPointsRank;
    }

    public int MaxPoints { get; private set; }

    public int CurrentPointsRank { get; private set; }
}

/// <summary>
/// One leaderboard entry. Position is set only by the four-argument constructor and otherwise stays
/// 0.
/// </summary>
public class Point
{
    public Point(int idPlayer, string name, long points)
    {
        IdPlayer = idPlayer;
        Name = name;
        Points = points;
    }

    public Point(int idPlayer, string name, long points, int position)
        : this(idPlayer, name, points)
    {
        Position = position;
    }


    public string Name { get; private set; }

    public int IdPlayer { get; private set; }

    public long Points { get; private set; }

    public int Position { get; private set; }
}

/// <summary>
/// Per-achievement counts, built from records in id#total#users field order.
/// </summary>
public class Achievement
{
    public Achievement(int idAchievement, int total, int users)
    {
        IdAchievement = idAchievement;
        Total = total;
        Users = users;
    }

    public int Total { get; private set; }

    public int IdAchievement { get; private set; }

    public int Users { get; private set; }

}

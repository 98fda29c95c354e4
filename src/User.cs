using UnityEngine;

public class User {

	public string UsedId;
	public string Username;
	public string EmailId;
	public Sprite ProfilePic;
	public string PhotoURL;
	public int WeeklyHighScore;
	public float GameTime;

	public User(string usedId, string username, string emailId, Sprite profilePic, string photoURL, int weeklyHighScore, float gameTime){
		UsedId = usedId;
		Username = username;
		EmailId = emailId;
		ProfilePic = profilePic;
		PhotoURL = photoURL;
		WeeklyHighScore = weeklyHighScore;
		GameTime = gameTime;
	}
}

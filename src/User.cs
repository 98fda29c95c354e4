using UnityEngine;

public class User {

	public string UserId;
	public string Username;
	public string EmailId;
	public Sprite ProfilePic;
	public string PhotoURL;
	public int WeeklyHighScore;
	public float GameTime;

	public User(string userId, string username, string emailId, Sprite profilePic, string photoURL, int weeklyHighScore, float gameTime){
		UserId = userId;
		Username = username;
		EmailId = emailId;
		ProfilePic = profilePic;
		PhotoURL = photoURL;
		WeeklyHighScore = weeklyHighScore;
		GameTime = gameTime;
	}
}

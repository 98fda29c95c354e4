/*
 * Paged leaderboard list: InitLeaderBoard clears the rows, scrolls to the top, registers start and
 * finish callbacks and asks for 10 users. Each finished request appends rows with running ranks
 * and moves skip on by 10, and Update asks for the next page when the list is scrolled to the
 * bottom and no request is pending.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoard : MonoBehaviour {

	Scrollbar scrollbar;
	ScrollRect scrollRect;

	List<User> users;
	int skip;
	int rank;
	/// <summary>
	/// 1 while a request is in flight and 0 when idle; Update only pages when it is 0.
	/// </summary>
	int LeaderBoardrequestStatus = 1;
	public GameObject Element;
	public GameObject ListParent;

	bool leaderBoardInitialized;

	void Start () {
	
	}

	private void OnEnable() { 
		skip = 0;
		rank = 1;
		LeaderBoardrequestStatus = 1;
		leaderBoardInitialized = false;
	}
	
	// Update is called once per frame
	void Update () {
		if (leaderBoardInitialized) {
			if (scrollbar.value <= 0 && LeaderBoardrequestStatus.Equals (0)) {
				TournamentScript.tournament.leaderBoard (10, skip, users);
				// Moving the bar off 0 keeps the following frames from firing another request.
				scrollbar.value = 0.001f;
			}
		}
	}

	public void AddElement(string username, string score, string photoURL) {
		GameObject element = Instantiate(Element);
		element.transform.SetParent(ListParent.transform);
		element.transform.localScale = new Vector3(1f, 1f, 0f);

		element.GetComponent<Element>().setData(username, score, photoURL, rank);

		rank++;

	}

	public void LeaderBoardRequestOnStart() {
		// users is passed to every leaderBoard call and read on finish, so it is emptied when a
		// request starts.
		users.Clear ();
		LeaderBoardrequestStatus = 1;
	}

	public void LeaderBoardRequestOnFinish() {
		foreach (var user in users) {
			AddElement(user.Username, user.WeeklyHighScore.ToString(), user.PhotoURL);
		}

		LeaderBoardrequestStatus = 0;
		leaderBoardInitialized = true;
		skip += 10;
	}

	public void InitLeaderBoard() {
		ClearList();
		scrollRect = gameObject.GetComponent<ScrollRect> ();
		scrollbar = scrollRect.verticalScrollbar;
		scrollbar.value = 1;
		users = new List<User> ();
		TournamentScript.tournament.tournamentAPI.RequestStart (LeaderBoardRequestOnStart);
		TournamentScript.tournament.tournamentAPI.RequestComplete (LeaderBoardRequestOnFinish);
		TournamentScript.tournament.leaderBoard (10, skip, users);
	}

	public void ClearList() {	
		if(ListParent.transform.childCount > 0) {
			foreach (Transform child in ListParent.transform) {
				Destroy(child.gameObject);
			}
		}
	}
}

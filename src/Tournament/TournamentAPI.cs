/*
 * Wraps each tournament server call in a coroutine that must be run with StartCoroutine. Every
 * request method first fires EventRequestStart and sends a WWW request, then polls it once per
 * frame until done. If the request has an error, Failed records it and fires completion. Otherwise
 * the JSON reply is parsed into the shared `success` and `message` fields and EventRequestComplete
 * fires. Callers register their handlers through RequestStart and RequestComplete before starting
 * a call. The instance is shared, so each registration replaces the previous handlers, and each
 * reply overwrites the last one's result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Facebook.Unity;
using SimpleJSON;
using UnityEngine;

namespace Tournament {
    public class TournamentAPI {
        public delegate void RequestDelegate();

        /// <summary>
        /// Both delegates are invoked without a null check, so they must be assigned before any
        /// request method runs.
        /// </summary>
        public RequestDelegate EventRequestStart;
        public RequestDelegate EventRequestComplete;

        /// <summary>
        /// Holds the reply's "success" text; callers test it against "true". `message` holds the
        /// reply text, an error, or a value pulled from the reply, depending on the call.
        /// </summary>
        public string success;
        public string message;

        /// <summary>
        /// Base URL comes from the TOURNAMENT_SERVER environment variable when set, else the
        /// built-in default.
        /// </summary>
        private string ip = Environment.GetEnvironmentVariable("TOURNAMENT_SERVER") ?? "http://203.0.113.10:8080";

        public TournamentAPI() {
            Debug.Log("TOURNAMENT API ACTIVATED");
        }

        /// <summary>
        /// Posts a new account to /users with a lowercased email and this device's identifier.
        /// While Facebook is logged in, it also sends the app's stored Facebook token and the
        /// photo.
        /// </summary>
        public IEnumerator SignUpAPI(string username, string emailid, string password, string name = null, string photo = null) {
            EventRequestStart();

            WWWForm form = new WWWForm();

            form.AddField("username", username);
            form.AddField("emailid", emailid.ToLower());
            form.AddField("password", password);
            form.AddField("deviceId", SystemInfo.deviceUniqueIdentifier);
            if (FB.IsLoggedIn) {
                form.AddField("fbAccessToken", Controller_.AppController.FBAccessToken);
                form.AddField("photo", photo);
            }

            WWW request = new WWW(ip + "/users", form);
            // Yields one frame per pass until the transfer ends, so the game keeps running
            // meanwhile.
            while (!request.isDone) {
                yield return null;
            }
            // Failed has already fired completion, so stopping here keeps it from firing twice and
            // skips parsing an error body.
            if (Failed(request)) yield break;

            JSONNode N = JSON.Parse(request.text);

            success = N["success"].Value;
            message = N["message"].Value;

            EventRequestComplete();
        }

        /// <summary>
        /// Posts the email and password exactly as typed; unlike sign-up, the email is not
        /// lowercased here.
        /// </summary>
        public IEnumerator Login(string emailid, string password) {
            EventRequestStart();

            WWWForm form = new WWWForm();
            form.AddField("emailid", emailid);
            form.AddField("password", password);

            WWW request = new WWW(ip + "/users/login", form);
            while (!request.isDone) {
                yield return null;
            }
            if (Failed(request)) yield break;

            JSONNode N = JSON.Parse(request.text);

            success = N["success"].Value;
            message = N["message"].Value;

            EventRequestComplete();
        }

        /// <summary>
        /// Makes no request: deletes the stored current user between the two events, all within the
        /// call.
        /// </summary>
        public void LogOut() {
            EventRequestStart();
            Controller_.AppController.DeleteCurrentUser();
            EventRequestComplete();
        }

        /// <summary>
        /// Puts the email straight into the URL path as a GET; the reply is read for success and
        /// message.
        /// </summary>
        public IEnumerator EmailidExistsAPI(string emailId) {
            EventRequestStart();

            WWW request = new WWW(ip + "/users/" + emailId);
            while (!request.isDone) {
                yield return null;
            }
            if (Failed(request)) yield break;

            JSONNode N = JSON.Parse(request.text);

            success = N["success"].Value;
            message = N["message"].Value;

            EventRequestComplete();
        }

        /// <summary>
        /// Posts the username to /users/username and keeps the reply's success and message.
        /// </summary>
        public IEnumerator UserNameExistsAPI(string username) {
            EventRequestStart();

            WWWForm form = new WWWForm();

            form.AddField("username", username);

            WWW request = new WWW(ip + "/users/username", form);
            while (!request.isDone) {
                yield return null;
            }
            if (Failed(request)) yield break;

            JSONNode N = JSON.Parse(request.text);

            success = N["success"].Value;
            message = N["message"].Value;

            EventRequestComplete();
        }

        /// <summary>
        /// Fetches /cronjob/timer and keeps its message text for the caller.
        /// </summary>
        public IEnumerator TournamentTimerAPI() {
            Debug.Log("TIMER API");
            EventRequestStart();
            
            WWW request = new WWW(ip + "/cronjob/timer");
            while (!request.isDone) {
                yield return null;
            }
            if (Failed(request)) yield break;

            JSONNode N = JSON.Parse(request.text);

            success = N["success"].Value;
            message = N["message"].Value;
            
            Debug.Log("MESSEAGE " + message);
                
            EventRequestComplete();
        }

        /// <summary>
        /// Posts paging values and appends one User per entry in the reply's message array to the
        /// caller's list. The list is not cleared first, so repeated calls accumulate entries.
        /// </summary>
        public IEnumerator leaderBoardAPI(int limit, int skip, List<User> users) {
            EventRequestStart();

            WWWForm form = new WWWForm();

            form.AddField("limit", limit);
            form.AddField("skip", skip);

            WWW request = new WWW(ip + "/leaderboard", form);
            while (!request.isDone) {
                yield return null;
            }
            if (Failed(request)) yield break;

            JSONNode N = JSON.Parse(request.text);

            success = N["success"].Value;
            message = N["message"].Value;

            int count = N["message"].Count;

            // The loop runs once per element of the message array.
            for (int i = 0; i < count; i++) {
                string id = N["message"].AsArray[i]["_id"].Value;
                string username = N["message"].AsArray[i]["username"].Value;
                string emailid = N["message"].AsArray[i]["emailid"].Value;
                string photoURL = N["message"].AsArray[i]["photo"].Value;
                string gameTime = N["message"].AsArray[i]["gameTime"].Value;
                string weeklyHighScore = N["message"].AsArray[i]["weeklyHighScore"].Value;

                try {
                    // An entry whose score or game time fails to parse is logged and skipped; the
                    // rest are still added. Game time parses with the invariant culture, so "12.5"
                    // reads as 12.5 on any device locale.
                    users.Add(new User(id, username, emailid, null, photoURL, int.Parse(weeklyHighScore), float.Parse(gameTime, CultureInfo.InvariantCulture)));
                } catch (FormatException e) {
                    Debug.Log("EXCEPTION : " + e);
                }
            }

            EventRequestComplete();
        }

        /// <summary>
        /// Fetches /users/&lt;email&gt; and reads the fields of the first array element.
        /// </summary>
        public IEnumerator UserDetailsAPI(string emailID) {
            EventRequestStart();

            WWW request = new WWW(ip + "/users/" + emailID);
            while (!request.isDone) {
                yield return null;
            }
            if (Failed(request)) yield break;

            JSONNode N = JSON.Parse(request.text);

            success = N["success"].Value;
            message = N["message"];

            string userId = N["message"].AsArray[0]["_id"].Value;
            string username = N["message"].AsArray[0]["username"].Value;
            string emailid = N["message"].AsArray[0]["emailid"].Value;
            string photo = N["message"].AsArray[0]["photo"].Value;
            string weeklyHighScore = N["message"].AsArray[0]["weeklyHighScore"].Value;

            // A current user is created only when the reply has entries and none is stored yet. It
            // takes the Facebook picture and URL held by the app controller, with a game time of
            // 0.
            if (N["message"].Count > 0 && Controller_.AppController.CurrentUserExists() == false) {
                Controller_.AppController.CreateCurrentUser(userId, username, emailid, Controller_.AppController.FBProfilePic, Controller_.AppController.FBProfilePicUrl, int.Parse(weeklyHighScore), 0);
                Debug.Log("USERNAME : " + username + " | " + Controller_.AppController.currentUser.Username);
                Debug.Log("USERID   : " + userId + " | " + Controller_.AppController.currentUser.UserId);
                Debug.Log("EMAILID  : " + emailid + " | " + Controller_.AppController.currentUser.EmailId);
                Debug.Log("weeklyHighScore : " + weeklyHighScore + " | " + Controller_.AppController.currentUser.WeeklyHighScore);
            }

            EventRequestComplete();
        }

        public IEnumerator ForgotPasswordAPI(string emailId) {
            EventRequestStart();

            WWWForm form = new WWWForm();

            form.AddField("emailid", emailId);

            WWW request = new WWW(ip + "/users/forgot", form);
            while (!request.isDone) {
                yield return null;
            }
            if (Failed(request)) yield break;

            JSONNode N = JSON.Parse(request.text);

            success = N["success"].Value;
            message = N["message"].Value;

            EventRequestComplete();
        }

        /// <summary>
        /// Posts the score and game time, formatted with the invariant culture so the decimal point
        /// is always '.'. The reply is not parsed, so success and message keep their earlier
        /// values.
        /// </summary>
        public IEnumerator UpdateUserAPI(string userId, int weeklyHighScore, float gameTime) {
            Debug.Log("UPDATE USER");
            EventRequestStart();

            WWWForm form = new WWWForm();

            form.AddField("userId", userId);
            form.AddField("weeklyHighScore", weeklyHighScore);
            form.AddField("gameTime", gameTime.ToString(CultureInfo.InvariantCulture));
            
            WWW request = new WWW(ip + "/users/update", form);
            while (!request.isDone) {
                yield return null;
            }

            EventRequestComplete();
        }

        public IEnumerator GetAppVersionAPI() {
            EventRequestStart();

            WWW request = new WWW(ip + "/version");
            while (!request.isDone) {
                yield return null;
            }
            if (Failed(request)) yield break;

            JSONNode N = JSON.Parse(request.text);

            success = N["success"].Value;
            // Turns the "android" number into invariant text, e.g. 1.5 becomes "1.5".
            message = N["message"]["android"].AsFloat.ToString(CultureInfo.InvariantCulture);

            EventRequestComplete();
        }

        public IEnumerator GetPrizesImageMainAPI() {
            EventRequestStart();

            // Fetches /image/prize-secondary; message becomes the reply's url field.
            WWW request = new WWW(ip + "/image/prize-secondary");
            while (!request.isDone) {
                yield return null;
            }
            if (Failed(request)) yield break;

            JSONNode N = JSON.Parse(request.text);

            success = N["success"].Value;
            message = N["message"]["url"].Value;

            EventRequestComplete();
        }

        public IEnumerator GetPrizesImageAPI() {
            EventRequestStart();

            // Fetches /image/prize; message becomes the reply's url field.
            WWW request = new WWW(ip + "/image/prize");
            while (!request.isDone) {
                yield return null;
            }
            if (Failed(request)) yield break;

            JSONNode N = JSON.Parse(request.text);

            success = N["success"].Value;
            message = N["message"]["url"].Value;

            EventRequestComplete();
        }

        public IEnumerator GetWinnersImagesAPI() {
            EventRequestStart();

            WWW request = new WWW(ip + "/image/winner");
            while (!request.isDone) {
                yield return null;
            }
            if (Failed(request)) yield break;

            JSONNode N = JSON.Parse(request.text);

            success = N["success"].Value;
            // Takes the url of the last array element, e.g. index 2 of three. When the array is
            // empty the index is -1 and message is left as it was.
            int imageindex = (N["message"].AsArray.Count - 1);
            if (imageindex >= 0) {
                message = N["message"].AsArray[imageindex]["url"].Value;
                Debug.Log("MESSAGE IN" + message);
            }

            Debug.Log("MESSAGE " + message);

            EventRequestComplete();
        }

        // A request that failed ends as a failure with its error, so that the screen waiting on it goes on.
        private bool Failed(WWW request) {
            if (string.IsNullOrEmpty(request.error)) {
                return false;
            }

            // The literal "false" makes callers' checks against "true" fail, and message carries
            // the error text.
            success = "false";
            message = request.error;
            EventRequestComplete();
            return true;
        }

        /// <summary>
        /// Clears the previous result, then replaces the start handler. A null argument keeps the
        /// handler already set.
        /// </summary>
        public void RequestStart(RequestDelegate function) {
            success = string.Empty;
            message = string.Empty;

            if (function != null) {
                EventRequestStart = function;
            }
        }

        /// <summary>
        /// Logs the handler's method name and replaces the completion handler; a null argument
        /// keeps the current one.
        /// </summary>
        public void RequestComplete(RequestDelegate function) {
            Debug.Log("REQUEST COMPLETE " + function?.Method.Name);
            if (function != null) {
                EventRequestComplete = function;
            }
        }
    }
}

using System.Text.RegularExpressions;
using UnityEngine;

namespace Essentials {

	public class Essetials : MonoBehaviour {

		public bool IsValidEmail(string email){
			return Regex.IsMatch (email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
		}

		public bool IsInternetConnection(){
			return Application.internetReachability != NetworkReachability.NotReachable;
		}
	}
}

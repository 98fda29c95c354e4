/*
 * Screen history: SwitchScreen hides the current screen, then shows and pushes the new one, and
 * Back hides and pops the top, showing the one beneath.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenStack {

	public GameObject CurrentScreen {
		get { return currentScreen; }
		set { currentScreen = value; }
	}

	private GameObject currentScreen;
	private Stack<GameObject> stack = new Stack<GameObject>();
	
	public void SwitchScreen(GameObject screen)
	{

		if (CurrentScreen != null)
		{

			CurrentScreen.SetActive(false);

			CurrentScreen = screen;
			CurrentScreen.SetActive(true);
			stack.Push(CurrentScreen);
		}
		else
		{

			CurrentScreen = screen;
			CurrentScreen.SetActive(true);
			stack.Push(screen);
		}
	}

	public void Back()
	{
		if (stack.Count > 0)
		{
			CurrentScreen.SetActive(false);
			stack.Pop();
			// When the last screen is popped, CurrentScreen keeps pointing at the now hidden one.
			if (stack.Count > 0)
			{
				stack.Peek().SetActive(true);

				CurrentScreen = stack.Peek();
			}
		}
	}

	public void ClearScreenStack()
	{
		// CurrentScreen is not reset.
		stack.Clear();
	}

	public int GetStackCount()
	{
		return stack.Count;
	}

}

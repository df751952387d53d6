using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Brilalia
{
	/// <summary>
	/// A popup keeps the stack it was opened on, so that Escape can close the top one.
	/// </summary>
	public class RTPopup : MonoBehaviour
	{
		private Stack<UnityEngine.Object> uiStack;

		public void OpenPopup(Stack<UnityEngine.Object> stack)
		{
			uiStack = stack;
			uiStack.Push(this);
		}

		public void ClosePopup()
		{
			if (uiStack != null) {
				// Takes itself off wherever it stands, keeping the others in their order.
				UnityEngine.Object[] others = uiStack.Where(popup => popup != this).Reverse().ToArray();
				uiStack.Clear();
				foreach (UnityEngine.Object popup in others) uiStack.Push(popup);
			}
			gameObject.SetActive(false);
		}
	}
}

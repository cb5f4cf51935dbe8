using UnityEngine;

namespace App.Widget
{
	/// <summary>
	/// Base of the game's NGUI widgets. Declared inside App.Widget because the widgets there name
	/// their base simply as Widget, which would otherwise mean the namespace.
	/// </summary>
	public class Widget : MonoBehaviour
	{
	}
}

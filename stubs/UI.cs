// Stand-in for the Unity engine's UI: the elements and members that the scripts use.
using System;

namespace UnityEngine.UI {
	public class Text : Component {
		public string text = "";
		public Color color;
	}

	public class Slider : Component {
		float amount;
		public float value { get => amount; set => amount = Math.Clamp (value, 0, 1); }
	}

	public class Image : Component {
		float amount = 1;
		public float fillAmount { get => amount; set => amount = Math.Clamp (value, 0, 1); }
	}

	public class Button : Component { }
}

// EnemyCarMove.cs has a using of this namespace and calls nothing in it.
namespace UnityEngine.SceneManagement {
	public static class SceneManager { }
}

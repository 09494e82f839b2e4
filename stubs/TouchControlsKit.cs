// Stand-in for the TouchControlsKit touch-controls package: each touch pad's axes hold the value
// last swiped through SetAxis.
using System.Collections.Generic;

namespace TouchControlsKit {
	public enum EAxisType { Horizontal, Vertical }

	public static class TCKInput {
		static Dictionary<(string, EAxisType), float> axes = new Dictionary<(string, EAxisType), float> ();

		public static float GetAxis (string controllerName, EAxisType axis) => axes.GetValueOrDefault ((controllerName, axis));
		public static void SetAxis (string controllerName, EAxisType axis, float value) => axes [(controllerName, axis)] = value;
	}
}

// Stand-in for Unity's UI: texts, buttons and toggles. A tap reaches a button or toggle through the
// handler that the scene wires to it (onClick), as the editor's event lists do.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = string.Empty;
	}

	public class Selectable : Behaviour {
		public Action onClick;
	}

	public class Button : Selectable {
	}

	public class Toggle : Selectable {
		public ToggleGroup group;
		bool on;

		// Turning one on in its group turns the others off.
		public bool isOn {
			get { return on; }
			set {
				on = value;
				if (value && group != null) {
					foreach (Toggle other in group.toggles().Where(t => t != this)) {
						other.on = false;
					}
				}
			}
		}
	}

	public class ToggleGroup : Behaviour {
		internal IEnumerable<Toggle> toggles() {
			return Object.FindObjectsOfType<Toggle>().Where(t => t.group == this);
		}

		public IEnumerable<Toggle> ActiveToggles() {
			return toggles().Where(t => t.isOn);
		}
	}
}

using System;

namespace ZendaTra {
	public class AlertButton {
		public string Title { get; private set;  }
		public Action Handler { get; private set;  }

		public AlertButton (string title, Action handler) {
			Title = title;
			Handler = handler;
		}
	}

	public class AlertAndroidOptions {
		public static bool DefaultCancelable = true;

		public bool Cancelable { get; set; }

		public AlertAndroidOptions () {
			// Copies the static default at construction; changing DefaultCancelable later leaves
			// existing instances unchanged.
			Cancelable = DefaultCancelable;
		}
	}
}

using System;
using UnityEngine;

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

	/// <summary>
	/// No native dialog exists here: Show writes the alert to the log and answers with its one button.
	/// </summary>
	public class Alert {
		string _title;
		string _message;
		AlertButton _positiveButton;

		public Alert (string title, string message) {
			_title = title;
			_message = message;
		}

		public Alert SetPositiveButton (string title, Action handler) {
			_positiveButton = new AlertButton(title, handler);
			return this;
		}

		public void Show () {
			Debug.Log("Alert: " + _title + ": " + _message + " [" + _positiveButton.Title + "]");
			_positiveButton.Handler();
		}
	}
}

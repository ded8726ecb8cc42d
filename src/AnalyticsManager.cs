/*
 * Builds Unity Analytics custom events from static calls and sends them through a queue that is
 * saved to OPrefs as JSON. Callers set the user fields, open an event with NewEvent, attach values
 * with AddParameter and hand the event over with SendEvent, which moves it into the shared
 * EventStack and tries to send it. LoadStack must run first, as Awake does, because SendEvent and
 * SaveStackIfNecessary both use the static eventStack. Update saves the queue only after it has
 * changed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsManager : MonoBehaviour
{
	/// <summary>
	/// Keeps the value as a string plus a type tag so JsonUtility can save it, and GetTrueValue
	/// parses it back. For example, ("score", 5) stores "5" tagged Int and sends the int 5.
	/// </summary>
	[System.Serializable]
	private class CustomParameter
	{
		public enum Type { String, Int, Float, Bool }

		[SerializeField] private string name;
		[SerializeField] private string value;

		[SerializeField] private Type type;

		public CustomParameter(string name, string value)
		{
			this.name = name;
			this.value = value;

			type = Type.String;
		}

		public CustomParameter(string name, int value)
		{
			this.name = name;
			this.value = value.ToString();

			type = Type.Int;
		}

		public CustomParameter(string name, float value)
		{
			this.name = name;
			this.value = value.ToString();

			type = Type.Float;
		}

		public CustomParameter(string name, bool value)
		{
			this.name = name;
			this.value = value.ToString();

			type = Type.Bool;
		}

		public object GetTrueValue()
		{
			switch(type)
			{
			case Type.String: return value;
			case Type.Int: return int.Parse(value);
			case Type.Float: return float.Parse(value);
			default: return bool.Parse(value);
			}
		}

		public void AddToDictionary(Dictionary<string, object> dictionary)
		{
			// Dictionary.Add throws on a repeated key, so two parameters with the same name make
			// Send throw before anything is sent.
			dictionary.Add(name, GetTrueValue());
		}
	}

	[System.Serializable]
	private class CustomEvent
	{
		[field: SerializeField] public string eventName { get; private set; }

		[SerializeField] private string userid;
		[SerializeField] private Gender gender;
		[SerializeField] private int birthyear;

		[SerializeField] private List<CustomParameter> parameters = new List<CustomParameter>();

		public CustomEvent(string userid, Gender gender, int birthyear, string eventName)
		{
			this.userid = userid;
			this.gender = gender;
			this.birthyear = birthyear;

			this.eventName = eventName;
		}

		/// <summary>
		/// Copies only the user fields, not the parameters, so derived notice and error events
		/// start with no parameters.
		/// </summary>
		public CustomEvent(CustomEvent copyUser, string eventName)
		{
			this.userid = copyUser.userid;
			this.gender = copyUser.gender;
			this.birthyear = copyUser.birthyear;

			this.eventName = eventName;
		}

		public void AddParameter(CustomParameter parameter) { parameters.Add(parameter); }

		public AnalyticsResult Send()
		{
			Dictionary<string, object> pass_parameters = new Dictionary<string, object>();
			for(int par = 0; par < parameters.Count; par++) parameters[par].AddToDictionary(pass_parameters);

			// The replacement is written back to the field, so a resent or saved event keeps
			// "nameless".
			if(userid == null || userid.Length == 0) userid = "nameless";

			// User properties are global, so they are set again before each event; each queued
			// event then reports the user captured when it was created.
			Analytics.SetUserId(userid);
			Analytics.SetUserGender(gender);
			Analytics.SetUserBirthYear(birthyear);

			return Analytics.CustomEvent(eventName, pass_parameters);
		}
	}

	/// <summary>
	/// Events are handled first-in first-out from index 0. The unsaved and tooManyRequests fields
	/// are private without SerializeField, so JsonUtility does not save them and a loaded stack
	/// starts with both false.
	/// </summary>
	[System.Serializable]
	private class EventStack
	{
		bool unsaved;
		bool tooManyRequests;

		[SerializeField] List<CustomEvent> stack = new List<CustomEvent>();

		public void AddCustomEvent(CustomEvent customEvent)
		{
			unsaved = true;

			stack.Add(customEvent);
			// Sends right away; SendEvent then calls Flush a second time, which resumes from the
			// front.
			Flush();
		}

		public void Flush()
		{
			while(stack.Count > 0)
			{
				CustomEvent frontEvent = stack[0];

				AnalyticsResult result = frontEvent.Send();

				switch(result)
				{
				// Success!
				case AnalyticsResult.Ok:
					stack.Shift();
					unsaved = true;
					tooManyRequests = false;
					break;
				// Send failed!
				case AnalyticsResult.TooManyRequests:
					// Only one notice is queued per rate-limit streak, because the next Ok clears
					// the flag. The front event stays in place and is retried first on the next
					// Flush.
					if(tooManyRequests == false)
					{
						CustomEvent tooManyRequestsEvent = new CustomEvent(frontEvent, "analyticsTooManyRequests");
						stack.Add(tooManyRequestsEvent);
						tooManyRequests = true;
						unsaved = true;
					}
					return;
					
				// The rest fail too...
				default:
					stack.Shift();
					unsaved = true;
					// A failed error report is dropped without queuing a new one, so one failure
					// cannot produce error events forever.
					if(frontEvent.eventName == "analyticsError") break;
					CustomEvent errorEvent = new CustomEvent(frontEvent, "analyticsError");
					errorEvent.AddParameter(new CustomParameter("event", frontEvent.eventName));
					errorEvent.AddParameter(new CustomParameter("error", result.ToString()));
					stack.Add(errorEvent);
					break;
				}
			}
		}

		public static EventStack LoadStack()
		{
			if(OPrefs.HasKey("AnalyticsStack") == false) return new EventStack();
			else return JsonUtility.FromJson<EventStack>(OPrefs.GetString("AnalyticsStack"));
		}

		public bool NeedsSaving()
		{
			return unsaved;
		}

		public void SaveStack()
		{
			unsaved = false;
			string json = JsonUtility.ToJson(this);
			OPrefs.SetString("AnalyticsStack", json);
		}
	}
	
	static EventStack eventStack;

	void Awake()
	{
		LoadStack();
	}

	void Update()
	{
		SaveStackIfNecessary();
	}

	/// <summary>
	/// The getters are private and the values are read only when NewEvent copies them, so later
	/// changes do not alter events that are already open.
	/// </summary>
	public static string Userid { private get; set; }
	public static Gender Gender { private get; set; }
	public static int Birthyear { private get; set; }

	public static void SetUser(string userid, bool male, int birthyear)
	{
		SetUserID(userid);
		SetMale(male);
		SetBirthYear(birthyear);
	}
	public static void SetUser(bool male, int birthyear)
	{
		SetMale(male);
		SetBirthYear(birthyear);
	}

	public static void SetUserID(string userid)
	{
		Userid = userid;
	}

	public static void SetMale(bool male)
	{
		Gender = male ? Gender.Male : Gender.Female;
	}

	public static void SetBirthYear(int birthyear)
	{
		Birthyear = birthyear;
	}

	/// <summary>
	/// Holds events that are being built but not yet sent; AddParameter writes to the last one.
	/// </summary>
	static List<CustomEvent> currentEvents = new List<CustomEvent>();

	public static void NewEvent(string name)
	{
		currentEvents.Add(new CustomEvent(Userid, Gender, Birthyear, name));
	}
	static void NewEvent(CustomEvent copyUser, string name)
	{
		currentEvents.Add(new CustomEvent(copyUser, name));
	}
	public static void AddParameter(string name, string value)
	{
		// With no open event the parameter is silently ignored; every overload has the same guard.
		if(currentEvents.Count <= 0) return;
		currentEvents.last().AddParameter(new CustomParameter(name, value));
	}
	public static void AddParameter(string name, int value)
	{
		if(currentEvents.Count <= 0) return;
		currentEvents.last().AddParameter(new CustomParameter(name, value));
	}
	public static void AddParameter(string name, float value)
	{
		if(currentEvents.Count <= 0) return;
		currentEvents.last().AddParameter(new CustomParameter(name, value));
	}
	public static void AddParameter(string name, bool value)
	{
		if(currentEvents.Count <= 0) return;
		currentEvents.last().AddParameter(new CustomParameter(name, value));
	}

	public static void SendEvent()
	{
		if(currentEvents.Count <= 0) return;
		CustomEvent customEvent = currentEvents.Pop();

		eventStack.AddCustomEvent(customEvent);
		eventStack.Flush();
	}

	public static void LoadStack()
	{
		// Loads from OPrefs only on the first call; later calls, such as a second manager's Awake,
		// only flush again.
		if(eventStack == null) eventStack = EventStack.LoadStack();

		eventStack.Flush();
	}

	public static void SaveStackIfNecessary()
	{
		if(!eventStack.NeedsSaving()) return;
		eventStack.SaveStack();
	}
}

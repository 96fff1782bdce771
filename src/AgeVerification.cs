/*
 * Asks for a birth month and year, keeps them in static fields shared by every instance and by the
 * static methods, and turns them into a first-of-month birth date. Awake restores the inputs from
 * a saved date and hooks digit filtering and capping onto both fields. Each edit enables or
 * disables the dialog's button. SaveBirth stores the date and can send it to the server,
 * SetServerBirth loads it from a server response, and IsOldEnough compares it with the current
 * time minus an age limit.
 */
using UnityEngine;
using System.Globalization;
using System;
using UIManagement;
using Common.UI.Dialogs;

public class AgeVerification : MonoBehaviour
{
		public UITable table;

		//Widgets
		public UIInput day;
		public UIInput month;
		public UIInput year;

		/// <summary>
		/// Zero means not entered or unparseable; ValidDate needs both counts above zero.
		/// </summary>
		public static int monthCount=0;
		public static int yearCount=0;
		/// <summary>
		/// Set by SaveBirth and cleared when a server response has no readable birthday; while
		/// false, SetupVerificationDate and CheckAgeReset zero the counts.
		/// </summary>
		static bool dateSet=false;
		/// <summary>
		/// Holds the current time until a birth date is saved, so IsOldEnough fails for any limit
		/// of at least one year.
		/// </summary>
		public static DateTime verificationDate = System.DateTime.Now;

		UIButton button;

		void Awake ()
		{			//load selecteddate

		     				// Only a saved date fills the fields; otherwise both counts are zeroed
		     				// and the fields keep their text.
		     				if (SetupVerificationDate()) {
								month.value = monthCount.ToString ();
								year.value = yearCount.ToString ();
						}

						DateTimeFormatInfo dateFormat = CultureInfo.CurrentCulture.DateTimeFormat;
						string pattern = dateFormat.ShortDatePattern;

						// Position of the month and year letters in the locale's short date
						// pattern, or -1 if absent; e.g. "dd.MM.yyyy" gives 3 for month and,
						// through the lowercase retry, 6 for year.
						int monthIndex = FindInPattern (pattern, "M");
						int yearIndex =FindInPattern (pattern, "Y");

						month.gameObject.name = monthIndex.ToString ();
						month.onValidate = ValidateMonth;
						EventDelegate.Add (month.onChange, CapMonth);

						year.gameObject.name = yearIndex.ToString ();
						year.onValidate += ValidateYear;
						EventDelegate.Add (year.onChange, CapYear);

						table.Reposition ();
				} 
		void Start ()
		{
				FindButton ();
		}
				
		void FindButton ()
		{
				button = UIExtension.GetRootUIObject (this).GetComponentInChildren<UIButton> ();
				UpdateButtonState();
		}

		void UpdateButtonState ()
		{
						Common.UI.UIUtil.SetButtonState (button, (ValidDate ()) ? UIButtonColor.State.Normal : UIButtonColor.State.Disabled);
		}

		bool ValidDate ()
		{
				return yearCount > 0 && monthCount > 0;
		}

		char ValidateMonth (string text, int charIndex, char addedChar)
		{
				return GetNumber (addedChar);
		}

		//Cap month
		void CapMonth() {
				// int.TryParse sets monthCount to 0 on failure, so clearing the field disables the
				// button; values above 12 are cut to 12, e.g. "15" becomes "12", while "0" stays
				// and keeps the date invalid.
				if (int.TryParse (month.value, out monthCount)) {
						monthCount = Mathf.Min (monthCount, 12);
						month.value = monthCount.ToString ();
				}
				UpdateButtonState ();
		}

		
		char ValidateYear (string text, int charIndex, char addedChar)
		{
				return GetNumber (addedChar);
		}

		
		//Cap year
		void CapYear() {
				DateTime currentTime = System.DateTime.Now;
				if (int.TryParse (year.value, out yearCount)) {
						// A year past the current one is clamped to it; there is no lower bound,
						// so any positive year enables the button.
						yearCount = Mathf.Min (yearCount, currentTime.Year);
						year.value = yearCount.ToString ();
				}
				UpdateButtonState ();
		}

		char GetNumber(char addedChar) {
			//only if a number
			if(char.GetUnicodeCategory(addedChar) == UnicodeCategory.DecimalDigitNumber)
				return addedChar;
			// Any Unicode decimal digit passes through unchanged; every other character comes back
			// as '\0'.
			return '\0';
		}


		int FindInPattern(string pattern, string letter) {
						int index =  pattern.IndexOf (letter.ToUpper ());
						if (index == -1)
								index = pattern.IndexOf (letter.ToLower ());
						return index;
		}

		/// <summary>
		/// The day is always 1. DateTime's constructor throws unless monthCount is 1 to 12 and
		/// yearCount is at least 1, so callers need a valid pair; the server request gets a null
		/// callback and its result is not used.
		/// </summary>
		public static void SaveBirth(bool writeToServer = true)
		{
			//use first day of the month
			verificationDate = new System.DateTime (yearCount, monthCount, 1);
			if(writeToServer) {
				//Save on server
				Newtonsoft.Json.Linq.JObject json = new Newtonsoft.Json.Linq.JObject();
				json["birthday"] = verificationDate.ToString (CommonConstants.DATE_FORMAT);
				Server.Request request = Server.GameServer.Send (CommonConstants.SERVER_COMMAND_SET_BIRTHDATE, 
				                                                 json,
				                                                 null, Server.RequestType.Normal, Helpers.ServerCallbackHolder.Value);
				
			}
			dateSet = true;
		}

	/// <summary>
	/// A missing or unparseable birthday clears dateSet but leaves the counts and verificationDate
	/// as they were; a valid one goes through SaveBirth without a server write.
	/// </summary>
	public static void SetServerBirth(Newtonsoft.Json.Linq.JObject serverResponse) {
		if(serverResponse.Value<string>("birthday") != null)
		{
			
			DateTime dateTime;
			if(DateTime.TryParseExact(serverResponse.Value<string>("birthday"), CommonConstants.DATE_FORMAT, null, System.Globalization.DateTimeStyles.None, out dateTime))
			{
				yearCount = dateTime.Year;
				monthCount = dateTime.Month;
				
				//we got the data, save localy, but no need to send to server -> false
				SaveBirth(false);
				return;
			}
		}
		dateSet = false;
	}

		/// <summary>
		/// Zeroes the counts and resets verificationDate only when no date has been saved.
		/// </summary>
		public static void CheckAgeReset()
		{
						if (!dateSet) {
								monthCount = 0;
								yearCount = 0;
								verificationDate = System.DateTime.Now;
						}
		}

		/// <summary>
		/// The birth date is moved to day 1 of its month, e.g. day 15 goes back 14 days, then one
		/// more day to the last day of the previous month; that must lie strictly before the
		/// current time minus the limit in years.
		/// </summary>
		public static bool IsOldEnough()
		{
			//AGE need to be calculated with 1 day precision, keep only month and year.
			DateTime precisieVerficationDate = verificationDate.AddDays (-(verificationDate.Day-1));
			//Testing if the player has reached the minimum age
			DateTime eighteenYearsAgo = System.DateTime.Now.AddYears(-Common.Util.ToyUtil.GetDefaultLimit());
			//compare minus one day just to be sure we include the full day period
			return precisieVerficationDate.AddDays(-1).Ticks < eighteenYearsAgo.Ticks;
		}


		//Setup age setting, return true if we already have an age 
		public static bool SetupVerificationDate() {
		// Copies month and year back from verificationDate so the inputs and ValidDate see the
		// saved values.
		if (dateSet) {
						monthCount = verificationDate.Month;
						yearCount = verificationDate.Year;
						return true;
				} else {
						monthCount = 0;
						yearCount = 0;

				}
				return false;
		}
}

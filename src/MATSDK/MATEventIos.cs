/*
 * Flattens a MATEvent into a struct whose fields are all strings. The private two-int constructor
 * blanks every field, and the string and int constructors chain to it and then fill one
 * identifier. The MATEvent constructor assigns each field itself: it writes the event id only when
 * no string identifier is given, turns each nullable number into its text or an empty string,
 * copies the other strings as they are, and turns the two optional dates into milliseconds since
 * the Unix epoch.
 */
using Newtonsoft.Json;
using System;

namespace MATSDK
{
	internal struct MATEventIos
	{
		public string StringParam;
		public string IntParam;
		public string DoubleParam;
		public string Currency;
		public string EventType;
		public string Quantity;
		public string ReferenceId;
		public string Extra;
		public string Rating;
		public string Level;
		public string Attributes;
		public string Price;

		public string FirstDateMillis;
		public string SecondDateMillis;

		public string Tag1;
		public string Tag2;
		public string Tag3;
		public string Tag4;
		public string Tag5;

		/// <summary>
		/// The int parameters only give this constructor its own signature; it sets every field to
		/// an empty string so the public constructors start from a blank event.
		/// </summary>
		private MATEventIos(Int32 unused1, Int32 unused2)
		{
			this.IntParam = "";
			this.StringParam = "";
			this.DoubleParam = "";
			this.Currency = "";
			this.EventType = "";
			this.Quantity = "";
			this.ReferenceId = "";
			this.Extra = "";
			this.Rating = "";
			this.Level = "";
			this.Attributes = "";
			this.Price = "";
			this.FirstDateMillis = "";
			this.SecondDateMillis = "";
			this.Tag1 = "";
			this.Tag2 = "";
			this.Tag3 = "";
			this.Tag4 = "";
			this.Tag5 = "";
		}

		public MATEventIos(string actionIdentifier) : this(0, 0)
		{
			this.StringParam = actionIdentifier;
		}

		public MATEventIos(int identifierEnum) : this(0, 0)
		{
			this.IntParam = identifierEnum.ToString();
		}

		public MATEventIos(MATEvent matEvent)
		{
			StringParam = matEvent.StringParam;
			// The numeric id is kept only when there is no string identifier; e.g. StringParam
			// "purchase" leaves IntParam empty, while a null StringParam with EventId 5 gives "5".
			IntParam = matEvent.StringParam == null ? matEvent.EventId.ToString() : "";

			EventType = matEvent.EventType;
			Tag1 = matEvent.Tag1;
			Tag2 = matEvent.Tag2;
			Tag3 = matEvent.Tag3;
			Tag4 = matEvent.Tag4;
			Tag5 = matEvent.Tag5;
			// A null Extra becomes an empty string rather than null.
			Extra = matEvent.Extra == null ? "" : matEvent.Extra.ToString();
			ReferenceId = matEvent.ReferenceId;
			Currency = matEvent.Currency;

			Rating = matEvent.Rating.HasValue ? matEvent.Rating.ToString() : "";
			Level = matEvent.Level.HasValue ? matEvent.Level.ToString() : "";
			Price = matEvent.Price.HasValue ? matEvent.Price.ToString() : "";
			DoubleParam = matEvent.DoubleParam.HasValue ? matEvent.DoubleParam.ToString() : "";
			Attributes = matEvent.Attributes;
			Quantity = matEvent.Quantity.HasValue ? matEvent.Quantity.ToString() : "";
			// A struct constructor that does not chain must assign every field; the dates stay
			// empty unless set below.
			FirstDateMillis = "";
			SecondDateMillis = "";

			// Ticks at the Unix epoch start, the reference both dates are measured from.
			long baseTime = new DateTime(1970, 1, 1).Ticks;
			if (matEvent.FirstDate.HasValue)
			{
				// Milliseconds of the date counted from DateTime's zero tick, minus those of the
				// epoch, give milliseconds since the epoch; e.g. one second after the epoch gives
				// 1000. The DateTime's Kind is not looked at.
				double timeFromReference = new TimeSpan(matEvent.FirstDate.Value.Ticks).TotalMilliseconds;
				double offset = timeFromReference - new TimeSpan(baseTime).TotalMilliseconds;
				FirstDateMillis = offset.ToString();
			}
			if (matEvent.SecondDate.HasValue)
			{
				double timeFromReference = new TimeSpan(matEvent.SecondDate.Value.Ticks).TotalMilliseconds;
				double offset = timeFromReference - new TimeSpan(baseTime).TotalMilliseconds;
				SecondDateMillis = offset.ToString();
			}
		}
	}
}

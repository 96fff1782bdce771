/*
 * Declares plain data holders for the outcome of a request: a tag naming the request type, an
 * integer error code and a parsed JSON result, with a closing variant that adds a cause string. It
 * also keeps two tables of Facebook app event names and parameter keys as static string fields
 * that callers read by name.
 */
using System.Collections.Generic;
using UnityEngine;
using NpAuth;

namespace WELVIVIK
{
	/// <summary>
	/// Holds no logic. Its public fields are filled by whatever builds the result, so any of them
	/// may stay at its default of null or zero.
	/// </summary>
	public class NPResult
	{
		public NPRequestTypeTag	reqTag;
		public int				err;
		public SimpleJSON.JSONNode		resultJSON;
	}

	/// <summary>
	/// The key-value pairs come from the inherited dictionary, so calling Add with a key already
	/// present throws. The responseList array is kept separately from those pairs.
	/// </summary>
	public class NPCSInfo : Dictionary<string, string>
	{
		public string[]	responseList;
	};

	/// <summary>
	/// Because this derives from NPResult, a close result can go wherever a plain result is
	/// expected, with cause as extra detail.
	/// </summary>
	public class NPCloseResult : NPResult
	{
		public string	cause;
	}

	public class NPFBAppEventName
	{
		/// <summary>
		/// These are static fields rather than constants, so they can be reassigned at run time and
		/// are not compile-time values.
		/// </summary>
		public static string	NPFBAppEventNameAchievedLevel = "fb_mobile_level_achieved";
		public static string	NPFBAppEventNameActivatedApp = "fb_mobile_activate_app";
		public static string	NPFBAppEventNameAddedPaymentInfo = "fb_mobile_add_payment_info";
		public static string	NPFBAppEventNameAddedToCart = "fb_mobile_add_to_cart";
		public static string	NPFBAppEventNameAddedToWishlist = "fb_mobile_add_to_wishlist";
		public static string	NPFBAppEventNameCompletedRegistration = "fb_mobile_complete_registration";
		public static string	NPFBAppEventNameCompletedTutorial = "fb_mobile_tutorial_completion";
		public static string	NPFBAppEventNameDeactivatedApp = "fb_mobile_deactivate_app";
		public static string	NPFBAppEventNameInitiatedCheckout = "fb_mobile_initiated_checkout";
		public static string	NPFBAppEventNameRatedLevel = "fb_mobile_level_rating";
		public static string	NPFBAppEventNameSearched = "fb_mobile_search";
		public static string	NPFBAppEventNameSpentCredits = "fb_mobile_spent_credits";
		public static string	NPFBAppEventNameUnlockedAchievement = "fb_mobile_achievement_unlocked";
		public static string	NPFBAppEventNameViewedContent = "fb_mobile_content_view";
	}
	
	public class NPFBAppEventParameterName
	{
		/// <summary>
		/// These are keys for the parameters attached to an event. Like the event names, they are
		/// mutable statics.
		/// </summary>
		public static string	NPFBAppEventParameterNameContentID = "fb_content_id";
		public static string	NPFBAppEventParameterNameContentType = "fb_content_type";
		public static string	NPFBAppEventParameterNameCurrency = "fb_currency";
		public static string	NPFBAppEventParameterNameDescription = "fb_description";
		public static string	NPFBAppEventParameterNameLevel = "fb_level";
		public static string	NPFBAppEventParameterNameMaxRatingValue = "fb_max_rating_value";
		public static string	NPFBAppEventParameterNameNumItems = "fb_num_items";
		public static string	NPFBAppEventParameterNamePaymentInfoAvailable = "fb_payment_info_available";
		public static string	NPFBAppEventParameterNameRegistrationMethod = "fb_registration_method";
		public static string	NPFBAppEventParameterNameSearchString = "fb_search_string";
		public static string	NPFBAppEventParameterNameSuccess = "fb_success";
	}
}

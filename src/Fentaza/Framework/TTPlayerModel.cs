/*
 * Holds a player profile and builds it from a JSON response object, defaulting each absent
 * optional field. Status is never filled from JSON.
 */
using System;
using LitJson;
using Helpers;

namespace Fentaza.Framework
{
	public class TTPlayerModel {
		public string ObjectID { get; set; }
		public string Name { get; set; }
		public string Email { get; set; }
		public string Username { get; set;}
		public string Gender { get; set;}
		public DateTime Birthday { get; set;}
		public string Location { get; set;}
		public string Locale { get; set;}
		public string PhotoURL { get; set;}
		public TTStatus Status { get; set;}

		public TTPlayerModel() {}
		public TTPlayerModel( JsonData responseData ) {
			// The _id field is read with no presence check, so it must be in the response.
			ObjectID = (string)responseData["_id"];
			// Absent text fields become empty strings, not null; the same rule holds for email,
			// username, gender, location and locale.
			Name = (responseData.Keys.Contains("name")) ? (string)responseData["name"] : string.Empty;
			Email = (responseData.Keys.Contains("email")) ? (string)responseData["email"] : string.Empty;
			Username = (responseData.Keys.Contains("username")) ? (string)responseData["username"] : string.Empty;
			Gender = (responseData.Keys.Contains("gender")) ? (string)responseData["gender"] : string.Empty;
			// Birthday is parsed with the current culture; when absent it becomes the current
			// local time rather than a fixed date.
			Birthday = (responseData.Keys.Contains("birthday")) ? DateTime.Parse((string)responseData["birthday"]) : DateTime.Now;
			Location = (responseData.Keys.Contains("location")) ? (string)responseData["location"] : string.Empty;
			Locale = (responseData.Keys.Contains("locale")) ? (string)responseData["locale"] : string.Empty;
			// The key is matched case-sensitively as photoURL.
			PhotoURL = (responseData.Keys.Contains("photoURL")) ? (string)responseData["photoURL"] : string.Empty;
		}

		public override string ToString ()
		{
			// Status is printed but keeps its default unless a caller sets it, because the JSON
			// constructor never assigns it.
			return string.Format ("[TTPlayerModel: ObjectID={0}, Name={1}, Email={2}, Username={3}, Gender={4}, Birthday={5}, Location={6}, Locale={7}, PhotoURL={8}, Status={9}]", ObjectID, Name, Email, Username, Gender, Birthday, Location, Locale, PhotoURL, Status);
		}
	}
}

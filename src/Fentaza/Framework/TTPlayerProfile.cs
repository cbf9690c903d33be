/*
 * Holds the signed-in player's tokens and profile, plus an extension that copies a profile's
 * identity fields into a player model.
 */
using System.Collections.Generic;

namespace Fentaza.Framework
{
	public class AuthenticationToken : IAuthenticationToken
	{
		public string playerToken { get; set; }

		public string membershipToken { get; set; }
	}

	public class TTPlayerProfile : ITTPlayerProfile
	{
		public string ObjectID { get; set; }
		public string Name { get; set; }
		public string Email { get; set; }
		public int Credits { get; set; }
		public string PhotoURL { get; set; }

		/// <summary>
		/// Starts as an empty list, so Addresses is never null unless a caller assigns null.
		/// </summary>
		List<TTAddressModel> _addresses = new List<TTAddressModel>();

		public List<TTAddressModel> Addresses
		{
			get { return _addresses; }
			set { _addresses = value; }
		}
	}

	public static class TTPlayerProfileExtensions
	{
		public static TTPlayerModel ToPlayerModel(this ITTPlayerProfile profile)
		{
			// Credits and addresses are not copied; only id, name, e-mail and photo URL carry
			// over.
			return new TTPlayerModel
			{
				ObjectID = profile.ObjectID,
				Name = profile.Name,
				Email = profile.Email,
				PhotoURL = profile.PhotoURL
			};
		}
	}
}

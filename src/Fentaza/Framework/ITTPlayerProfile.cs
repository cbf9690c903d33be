/*
 * Describes a player profile with a settable ID, name, email, integer credit count, photo URL and
 * list of TTAddressModel addresses.
 */
using System.Collections.Generic;

namespace Fentaza.Framework
{
	public interface ITTPlayerProfile {

		string ObjectID { get; set; }

		string Name { get; set; }
		string Email { get; set; }
		int Credits { get; set; }
		string PhotoURL { get; set; }
		List<TTAddressModel> Addresses { get; set; }
	}
}

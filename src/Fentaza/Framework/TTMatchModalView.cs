/*
 * Abstract base for match modals. It shows a match's leaderboard name and both players' avatars
 * with their scores. Button wiring is left to subclasses, and this class ties it to Unity's enable
 * and disable cycle. SetData stores the match in MatchModel so that subclasses and mediators can
 * act on it later.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;
using FentazaJson;

namespace Fentaza.Framework {
	public abstract class TTMatchModalView : View {
		public Text descriptionText;

		public TTMatchAvatarView attackerAvatar;
		public TTMatchAvatarView defenderAvatar;

		#region Properties
		// used to perform other action (switch from play to view match etc)
		public TTMatchModel MatchModel { get; private set; }

		string Description {
			set {
				descriptionText.text = value;
			}
		}
		#endregion

		#region Mono Behaviour Overrides

		protected override void Awake () {

			base.Awake ();
		}

		/// <summary>
		/// Listeners are added on every enable and removed on every disable, so subclass Add and
		/// Remove implementations must mirror each other or buttons get duplicate handlers.
		/// </summary>
		protected virtual void OnEnable () {

			AddButtonListener ();
		}

		protected virtual void OnDisable () {

			RemoveButtonListener ();
		}


		#endregion

		#region Override Methods
		protected abstract void AddButtonListener ();
		protected abstract void RemoveButtonListener ();
		#endregion

		#region Methods

		#region Set Data Methods

		public virtual void SetData (TTMatchModel model) {

			base.Awake ();

			TTDebug.Log (model);

			// Stored before the UI is filled, so MatchModel is set even if a later line throws.
			MatchModel = model;


			Description = model.Leaderboard.Name;

			// Each avatar receives its player together with that player's own score from the same
			// model.
			attackerAvatar.SetAvatarData (model.Attacker, model.AttackerScore);
			defenderAvatar.SetAvatarData (model.Defender, model.DefenderScore);

		}

		#endregion

		#endregion
	}
}

/*
 * Shows the selected character's tutorial screen only the first time that character is played,
 * pausing time until the screen is destroyed. A per-character flag in SecurePrefs records that it
 * has been shown; if it is already set, the step ends at once.
 */
using UnityEngine;

public class CharacterTutorial : AbstractTutorial {

    public const string _TUTORIAL = "_tutorial";

    private bool stoppedBySelf;

    private void ShowTutorial() {
        stoppedBySelf = true;
        Time.timeScale = 0;

        PlayerCharacter character = CharacterManager.selectedCharacter;

        bool firstTime = false;
        // Example: a character named "Knight" uses the key "knight_tutorial".
        string key = character.name.ToLower() + _TUTORIAL;
        if (SecurePrefs.GetInt(key, 0) == 0) {
            SecurePrefs.SetInt(key, 1);
            firstTime = true;
        }

        if (firstTime) {
            GameObject tut = UIController.Instance.Show(character.tutorial);

            ObjectNotifier notifier = tut.AddComponent<ObjectNotifier>();
            notifier.onDestroyDelegate = this.OnEnd;
        } else {
            OnEnd();
        }
    }

    public override void OnStart() {
        ShowTutorial();
    }

    public override void OnUpdate() {
    }

    public override void OnEnd() {
        if (stoppedBySelf) Time.timeScale = 1;
        base.OnEnd();
    }
}

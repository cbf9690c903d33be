using UnityEngine;

/// <summary>
/// Tutorial controller interface.
/// </summary>
public interface ITutorialController {

  /// <summary>
  /// Set general tutorial that wil start at Start method.
  /// </summary>
  void StartTutorial(ITutorial tutorial);

  /// <summary>
  /// Terminate tutorial. Usually if user is no longer playing the game, must call this once.
  /// </summary>
  void EndTutorial(ITutorial tutorial);

  /// <summary>
  /// Per-frame updates are registered on their own, independent of StartTutorial and EndTutorial.
  /// </summary>
  void RegisterUpdate(ITutorial tutorial);
  void RemoveUpdate(ITutorial tutorial);
}

/// <summary>
/// Tutorial interface. Should also be MonoObject-derived.
/// </summary>
public interface ITutorial {

  /// <summary>
  /// Check if tutorial has started.
  /// </summary>
  bool isStarted { get; }

  /// <summary>
  /// Check if tutorial should start automatically.
  /// </summary>
  bool autoStart { get; set; }

  /// <summary>
  /// Called on tutorial start.
  /// </summary>
  /// <param name="controller">Tutorial controller where this tutorial instance resides.</param>
  void OnStart(ITutorialController controller);

  /// <summary>
  /// Place all tutorial logics here.
  /// </summary>
  void OnUpdate();


  /// <summary>
  /// Called when tutorial has ended.
  /// </summary>
  void OnEnd();
}

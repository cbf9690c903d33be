/// <summary>
/// Spawner interface.
/// </summary>
public interface ISpawner {
  /// <summary>
  /// elapsedTime and delta are read-only, and the spawner updates them.
  /// </summary>
  float elapsedTime { get; }
  float delta { get; }
  void StartSpawn();
  void StopSpawn();
  /// <summary>
  /// Kept separate from StopSpawn. Stopping does not, by contract, clear elapsed state.
  /// </summary>
  void Reset();
}

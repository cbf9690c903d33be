/// <summary>
/// Additional interface for spawner to spawn specific units in given condition.
/// </summary>
public interface ISpawnByWave {
  /// <summary>
  /// Both are read-only here and are advanced by the spawner itself.
  /// </summary>
  float waveTimer { get; }
  int waveCounter { get; }
  void SpawnWave(WaveData waveData);
}

/// <summary>
/// Core game that supports revival.
/// </summary>
public interface RevivableGame
{
  /// <summary>
  /// All values are getters only. The Revive methods are the only way this contract changes revival
  /// state.
  /// </summary>
  SecureInt reviveCounter { get; }
  float reviveTime { get; }
  float reviveMaxTime { get; }
  bool freeReviveAvailable { get; }
  void Revive();
  void UseFreeRevive();
  void UseHadesRevive();
  void ForceRevive(); // revives character even with Hades renew
}

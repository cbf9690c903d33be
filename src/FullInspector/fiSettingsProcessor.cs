namespace FullInspector {
	/// <summary>
	/// This is a processor that is called when FullInspector settings might have changed.
	/// </summary>
	public interface fiSettingsProcessor {
		/// <summary>
		/// Called whenever settings may have changed, so a processor may run more than once for the
		/// same settings.
		/// </summary>
		void Process();
	}
}

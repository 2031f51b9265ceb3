namespace Hello.Validation
{
	/// <summary>
	/// One finding of a validation: a problem (success false) or a confirmation (success true),
	/// with the object it is about.
	/// </summary>
	public class ValidationResult
	{
		public bool success;
		public string message;
		public UnityEngine.Object source;

		/// <summary>
		/// "message (source name, source type)"; a missing source is left out.
		/// </summary>
		public override string ToString()
		{
			// The source may be destroyed already, which the engine's == treats as null.
			if (source == null)
			{
				return message;
			}

			return string.Format("{0} ({1}, {2})", message, source.name, source.GetType().Name);
		}
	}
}

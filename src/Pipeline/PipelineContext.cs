/*
 * Holds per-run pipeline settings for exception throwing, logging and the log file name, plus a
 * bag of named parameters, all set without validation.
 */
using System;
using System.Collections;

namespace Melreza.Data.Generic.Pipeline
{
	public sealed class GenericPipelineContext
	{
		private bool _throwOnException = false;
		public bool ThrowOnException
		{ get { return _throwOnException; } set { _throwOnException = value; } }

		private bool _logEnabled = false;
		public bool LogEnabled
		{ get { return _logEnabled; } set { _logEnabled = value; } }

		private bool _logCycled = true;
		public bool LogCycled
		{ get { return this._logCycled; } set { this._logCycled = value; } }

		private string _logFileName = null;
		public string LogFileName
		{ get { return _logFileName; } set { _logFileName = value; } }

		/// <summary>
		/// Keys compare case-insensitively under the invariant culture, so "Name" and "name"
		/// address one entry.
		/// </summary>
		private Hashtable _parameters = new Hashtable(StringComparer.InvariantCultureIgnoreCase);

		public object this[string propertyName]
		{
			// A missing key yields null rather than an exception, as Hashtable does.
			get { return _parameters[propertyName]; }
			set { _parameters[propertyName] = value; }
		}
	}
}

/*
 * Writes tagged lines to the console, one per call, in the form "TAG: message". Each public method
 * picks a fixed tag and forwards to Log. An exception produces three lines under the EXCEPTION
 * tag: the exception itself, then its message, then its stack trace.
 */
using System;
using System.Collections.Generic;

namespace Lorrorio.Core {
	public static class SimpleLogger {
		const string ExceptionTag	= "EXCEPTION";
		const string ErrorTag		= "ERROR";
		const string FatalTag 		= "FATAL";
		const string DebugTag 		= "DEBUG";
		const string TraceTag 		= "TRACE";
		const string InfoTag 		= "INFO";

		public static void LogException(Exception aException) {
			Log(ExceptionTag, aException);
			Log(ExceptionTag, aException.Message);
			Log(ExceptionTag, aException.StackTrace);
		}

		/// <summary>
		/// Each exception in the sequence is logged through LogException, so it appears under the
		/// EXCEPTION tag, not ERROR.
		/// </summary>
		public static void LogError(IEnumerable<Exception> aExceptionList) {
			foreach(Exception e in aExceptionList) {
				LogException(e);
			}
		}

		public static void LogError(object aMessage) {
			Log(ErrorTag, aMessage);
		}

		public static void LogFatal(object aMessage) {
			Log(FatalTag, aMessage);
		}

		public static void LogDebug(object aMessage) {
			Log(DebugTag, aMessage);
		}

		public static void LogTrace(object aMessage) {
			Log(TraceTag, aMessage);
		}

		public static void LogInfo(object aMessage) {
			Log(InfoTag, aMessage);
		}

		/// <summary>
		/// string.Format turns a null message into an empty string, so the line still prints with
		/// its tag.
		/// </summary>
		static void Log(string tag, object message) {
			Console.Write(string.Format("{0}: {1}{2}", tag, message, Environment.NewLine));
		}
	}
}

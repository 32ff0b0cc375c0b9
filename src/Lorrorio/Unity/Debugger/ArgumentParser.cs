/*
 * Parses a command's argv into registered named arguments, boolean flags and positional values,
 * then converts them on request to string, bool, int, float, long, double or Unity Vector2,
 * Vector3 and Vector4. Names and flags must be registered with AddArgument and AddFlag before
 * ParseArgs, which copies argv for positional access and fills the two dictionaries. Failures in
 * parsing or in later conversion append a message to one shared error string instead of throwing,
 * and ParseArgs and the Try methods read that string to decide success, so errors persist across
 * calls on the same instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Lorrorio.Unity.Debugger
{
	public class ArgumentParser
	{
		private string _description;
		private string _usage;
		/// <summary>
		/// Starts empty and only grows, apart from GetValAt replacing it wholesale when an index is
		/// out of range.
		/// </summary>
		private string _parseError;

		private List<string> _parameters = new List<string>();
		private Dictionary<string, string> _arguments = new Dictionary<string, string>();
		private Dictionary<string, bool> _flags = new Dictionary<string, bool>();

		public ArgumentParser()
		{
			_description = null;
			_usage = null;
			_parseError = string.Empty;
		}

		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value;
			}
		}

		public string Usage
		{
			get
			{
				return _usage;
			}
			set
			{
				_usage = value;
			}
		}

		public string ParseError
		{
			get
			{
				// The header is prefixed even when no error was recorded.
				return "***** There were errors while parsing *****\n" + _parseError;
			}
		}

		/// <summary>
		/// Add give named arguments.
		/// </summary>
		public void AddArgument(string arg)
		{
			// Registered with a null value, so an argument absent from argv reads back as null;
			// Dictionary.Add throws on a name registered twice.
			_arguments.Add(arg, null);
		}

		/// <summary>
		/// Adds a flag
		/// </summary>
		public void AddFlag(string flag)
		{
			_flags.Add(flag, false);
		}

		/// <summary>
		/// Gets an argument that was initialized previously.
		/// </summary>
		public string GetVal(string argName)
		{
			// An unregistered name yields an empty string and a registered but unsupplied one
			// yields null; ConvertValue turns both into default(T).
			if (!_arguments.ContainsKey(argName))
			{
				return string.Empty;
			}

			return _arguments[argName];
		}

		/// <summary>
		/// Gets the value of a previously initialized flag.
		/// </summary>
		public bool GetFlag(string flagName)
		{
			if (!_flags.ContainsKey(flagName))
			{
				return false;
			}

			return _flags[flagName];
		}

		/// <summary>
		/// Parses all the arguments provided.
		/// </summary>
		public bool ParseArgs(string[] argv)
		{
			// The full argv, including index 0, is kept for GetValAt, so positional indices match
			// argv.
			_parameters = new List<string>(argv);
			int count = argv.Length;

			// Start at one to ignore the first argument.
			for (int i = 1; i < count; i++)
			{
				// A token such as speed=5 becomes [speed, 5]; a token with no '=' stays whole, and
				// one like a=b=c splits into three parts.
				var splitArg = argv[i].Split('=');

				// Check args.
				if (_arguments.ContainsKey(splitArg[0]))
				{
					// Exactly one '=' is required, so a=b=c or a bare registered name is reported
					// as invalid and the stored value is left as it was.
					if (splitArg.Length != 2)
					{
						// This _arguments was initialized, but the value can't be parsed.
						_parseError += string.Format(
							"Invalid input for parameter '{0}'", splitArg[0]
						);

						continue;
					}

					_arguments[splitArg[0]] = splitArg[1];
				}
				else if (splitArg.Length == 1 && _flags.ContainsKey(splitArg[0]))
				{
					// Flags match only a bare token, so flag=true is ignored; tokens that match
					// nothing registered are skipped silently.
					_flags[splitArg[0]] = true;
				}
			}

			// Reflects every error recorded on this instance so far, not only those from this
			// call.
			return string.IsNullOrEmpty(_parseError);
		}

		/// <summary>
		/// Get parameter at the given index wrapping it type 'T'.
		/// </summary>
		/// <param name="index">Index of arguments array.</param>
		/// <typeparam name="T">Desired type, if not supported will return default val of type.</typeparam>
		public T GetValAt<T>(int index)
		{
			// A negative index is not checked here and reaches the list indexer, which throws
			// ArgumentOutOfRangeException.
			if (index >= _parameters.Count)
			{
				// Assignment, not append: any earlier error text is replaced by this message.
				_parseError = string.Format(
					"Could not retrieve argument at position {0}",
					index);

				return default(T);
			}

			return ConvertValue<T>(_parameters[index]);
		}

		public bool TryGetValAt<T>(int index, out T val)
		{
			if (index >= _parameters.Count)
			{
				val = default(T);
				return false;
			}

			val = GetValAt<T>(index);
			// Success means the shared error text is empty, so an error left by any earlier call
			// also makes this return false.
			return string.IsNullOrEmpty(_parseError);
		}

		public T GetVal<T>(string argName)
		{
			return ConvertValue<T>(GetVal(argName));
		}

		private T ConvertValue<T>(string arg)
		{
			Type argType = typeof(T);

			// Null or empty input returns default(T) before the type is checked, so an unsupported
			// T with no value records no error.
			if (string.IsNullOrEmpty(arg))
			{
				return default(T);
			}

			if (argType == typeof(string))
			{
				return (T)((object)arg);
			}
			else if (argType == typeof(bool))
			{
				return (T)((object)ConvertToBool(arg));
			}
			else if (argType == typeof(int))
			{
				return (T)((object)ConvertToInt(arg));
			}
			else if (argType == typeof(float))
			{
				return (T)((object)ConvertToFloat(arg));
			}
			else if (argType == typeof(long))
			{
				return (T)((object)ConvertTolong(arg));
			}
			else if (argType == typeof(double))
			{
				return (T)((object)ConvertToDouble(arg));
			}
			else if (argType == typeof(Vector2))
			{
				return (T)((object)ConvertToVector2(arg));
			}
			else if (argType == typeof(Vector3))
			{
				return (T)((object)ConvertToVector3(arg));
			}
			else if (argType == typeof(Vector4))
			{
				return (T)((object)ConvertToVector4(arg));
			}

			// Any other T, such as uint, records an error and returns default(T).
			string str = "\n" + string.Format(
							"Type '{0}' not currently supported in type conversion for arguments.",
							argType.ToString());

			_parseError += str;

			return default(T);
		}

		public bool TryGetVal<T>(string argName, out T val)
		{
			if (!_arguments.ContainsKey(argName))
			{
				val = default(T);
				return false;
			}
			else if (string.IsNullOrEmpty(GetVal(argName)))
			{
				val = default(T);
				return false;
			}

			// Only errors added by this conversion count, unlike TryGetValAt, so older messages do
			// not cause a false result.
			int errorLength = _parseError.Length;
			val = GetVal<T>(argName);
			// False when conversion added to the parse errors.
			return _parseError.Length == errorLength;
		}

		private bool ConvertToBool(string arg)
		{
			bool result = false;
			// TryParse leaves result false on failure and accepts only true or false in any letter
			// case, so 1 or yes is recorded as an error.
			if (!bool.TryParse(arg, out result))
			{
				string str = "\n" + string.Format(
							"Argument '{0}' could not be parsed as 'bool'.",
							arg);

				_parseError += str;
			}

			return result;
		}

		private int ConvertToInt(string arg)
		{
			int result = 0;
			// On failure, including overflow such as 3000000000, TryParse sets result to 0, which
			// is returned alongside the error.
			if (!int.TryParse(arg, out result))
			{
				string str = "\n" + string.Format(
							"Argument '{0}' could not be parsed as 'int'.",
							arg);

				_parseError += str;
			}

			return result;
		}

		private float ConvertToFloat(string arg)
		{
			float result = 0.0f;
			// Parsed with the current culture's number format.
			if (!float.TryParse(arg, out result))
			{
				string str = "\n" + string.Format(
							"Argument '{0}' could not be parsed as 'float'.",
							arg);

				_parseError += str;
			}

			return result;
		}

		private long ConvertTolong(string arg)
		{
			long result = 0;
			if (!long.TryParse(arg, out result))
			{
				string str = "\n" + string.Format(
							"Argument '{0}' could not be parsed as 'long'.",
							arg);

				_parseError += str;
			}

			return result;
		}

		private double ConvertToDouble(string arg)
		{
			double result = 0.0f;
			if (!double.TryParse(arg, out result))
			{
				string str = "\n" + string.Format(
							"Argument '{0}' could not be parsed as 'double'.",
							arg);

				_parseError += str;
			}

			return result;
		}

		private Vector2 ConvertToVector2(string arg)
		{
			// For example 3,4 gives Vector2(3, 4), while 1,2,3 has the wrong count and yields a
			// zero vector plus an error.
			string[] splitVec = arg.Split(',');
			if (splitVec.Length != 2)
			{
				string str = "\n" + string.Format(
							"Argument '{0}' could not be parsed as 'Vector2' because it has an invalid amount of parameters",
							arg);

				_parseError += str;
				return new Vector2();
			}

			float[] vecVals = new float[2];
			int splitCount = vecVals.Length;

			for (int i = 0; i < splitCount; ++i)
			{
				// The first component that fails stops parsing and a zero vector is returned, not
				// a partly filled one.
				if (!float.TryParse(splitVec[i], out vecVals[i]))
				{
					string str = "\n" + string.Format(
								"Argument '{0}' could not be parsed as 'Vector2' because value '{1}' could not be parsed as float.",
								arg, splitVec[i]);

					_parseError += str;
					return new Vector2();
				}
			}

			return new Vector2(vecVals[0], vecVals[1]);
		}

		private Vector3 ConvertToVector3(string arg)
		{
			string[] splitVec = arg.Split(',');
			if (splitVec.Length != 3)
			{
				string str = "\n" + string.Format(
							"Argument '{0}' could not be parsed as 'Vector3' because it has an invalid amount of parameters",
							arg);

				_parseError += str;
				return new Vector3();
			}

			float[] vecVals = new float[3];
			int splitCount = vecVals.Length;

			for (int i = 0; i < splitCount; ++i)
			{
				if (!float.TryParse(splitVec[i], out vecVals[i]))
				{
					string str = "\n" + string.Format(
								"Argument '{0}' could not be parsed as 'Vector3' because value '{1}' could not be parsed as float.",
								arg, splitVec[i]);

					_parseError += str;
					return new Vector3();
				}
			}


			return new Vector3(vecVals[0], vecVals[1], vecVals[2]);
		}

		private Vector4 ConvertToVector4(string arg)
		{

			string[] splitVec = arg.Split(',');
			if (splitVec.Length != 4)
			{
				string str = "\n" + string.Format(
							"Argument '{0}' could not be parsed as 'Vector4' because it has an invalid amount of parameters",
							arg);

				_parseError += str;
				return new Vector4();
			}

			float[] vecVals = new float[4];
			int splitCount = vecVals.Length;

			for (int i = 0; i < splitCount; ++i)
			{
				if (!float.TryParse(splitVec[i], out vecVals[i]))
				{
					string str = "\n" + string.Format(
								"Argument '{0}' could not be parsed as 'Vector4' because value '{1}' could not be parsed as float.",
								arg, splitVec[i]);

					_parseError += str;
					return new Vector4();
				}
			}


			return new Vector4(vecVals[0], vecVals[1], vecVals[2], vecVals[3]);
		}
	}
}

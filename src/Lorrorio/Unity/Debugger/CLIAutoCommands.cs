/*
 * Builds CLI.CommandDelegate closures around a reflected property or field and its target object,
 * which is null for static members. Getters format 'Name -> value' each time the command runs.
 * Setters pass argv to ArgumentParser, read position 1 as the target type and write it back
 * through reflection. CLI.CreateGetCommand and CLI.CreateSetCommand choose which builder to call
 * from the member's type.
 */
using System;
using System.Reflection;

namespace Lorrorio.Unity.Debugger
{
    public static class CLIAutoCommands
    {
        public static CLI.CommandDelegate DefaultGetterCommand(PropertyInfo info, object objRef)
        {
            // The getter runs each time the command executes, not at registration, so it prints
            // the live value. A null value prints as an empty string.
            Func<string[], string> func = (argv) =>
            {
                // GetGetMethod(true) also returns a non-public getter, so properties with a
                // private get still work.
                return string.Format("{0} -> {1}", info.Name, Convert.ToString(info.GetGetMethod(true).Invoke(objRef, null)));
            };
            return new CLI.CommandDelegate(func);
        }

        public static CLI.CommandDelegate DefaultGetterCommand(FieldInfo info, object objRef)
        {
            Func<string[], string> func = (argv) =>
            {
                // Reads the field's current value on every run; a field lives holding 3 prints
                // 'lives -> 3'.
                return string.Format("{0} -> {1}", info.Name, Convert.ToString(info.GetValue(objRef)));
            };
            return new CLI.CommandDelegate(func);
        }

        /// <summary>
        /// Produces the same line as DefaultGetterCommand, but the optional post-process receives
        /// the whole formatted line, prefix included, and its result is what gets returned.
        /// </summary>
        public static CLI.CommandDelegate StringGetterCommand(PropertyInfo info, object objRef, Func<string, string> outputPostProcess = null)
        {
            Func<string[], string> func = (argv) =>
            {
                string str = string.Format("{0} -> {1}", info.Name, Convert.ToString(info.GetGetMethod(true).Invoke(objRef, null)));
                if (outputPostProcess != null)
                {
                    str = outputPostProcess(str);
                }
                return str;
            };
            return new CLI.CommandDelegate(func);
        }

        public static CLI.CommandDelegate StringGetterCommand(FieldInfo info, object objRef, Func<string, string> outputPostProcess = null)
        {
            Func<string[], string> func = (argv) =>
            {
                string str = string.Format("{0} -> {1}", info.Name, Convert.ToString(info.GetValue(objRef)));
                if (outputPostProcess != null)
                {
                    str = outputPostProcess(str);
                }
                return str;
            };
            return new CLI.CommandDelegate(func);
        }

        /// <summary>
        /// Shared body of the typed setters; argv[0] is the command name, so the value is read from
        /// position 1.
        /// </summary>
        private static CLI.CommandDelegate SetterCommand<T>(PropertyInfo info, object objRef)
        {
            Func<string[], string> func = (argv) =>
            {
                var parser = new ArgumentParser();
                parser.ParseArgs(argv);

                T val;
                // When the value is missing or cannot be read as T, the message is returned and
                // the property is left unchanged; for a float, 'speed abc' returns 'Argument at
                // pos 1 is not a System.Single.'.
                if (!parser.TryGetValAt<T>(1, out val))
                {
                    return string.Format("Argument at pos 1 is not a {0}.", typeof(T));
                }
                // GetSetMethod(true) includes a private setter; 'speed 2.5' sets 2.5 and returns
                // "Set value of 'Speed' to '2.5'".
                info.GetSetMethod(true).Invoke(objRef, new object[] { val });

                return string.Format("Set value of '{0}' to '{1}'", info.Name, val.ToString());
            };
            return new CLI.CommandDelegate(func);
        }

        /// <summary>
        /// Field counterpart of the setter above, with the same parsing and messages, writing
        /// through FieldInfo.SetValue.
        /// </summary>
        private static CLI.CommandDelegate SetterCommand<T>(FieldInfo info, object objRef)
        {
            Func<string[], string> func = (argv) =>
            {
                var parser = new ArgumentParser();
                parser.ParseArgs(argv);

                T val;
                if (!parser.TryGetValAt<T>(1, out val))
                {
                    return string.Format("Argument at pos 1 is not a {0}.", typeof(T));
                }
                info.SetValue(objRef, val);

                return string.Format("Set value of '{0}' to '{1}'", info.Name, val.ToString());
            };
            return new CLI.CommandDelegate(func);
        }

        /// <summary>
        /// The typed wrappers let callers choose a setter without using the private generic method.
        /// </summary>
        public static CLI.CommandDelegate IntSetterCommand(PropertyInfo info, object objRef)
        {
            return SetterCommand<int>(info, objRef);
        }

        public static CLI.CommandDelegate IntSetterCommand(FieldInfo info, object objRef)
        {
            return SetterCommand<int>(info, objRef);
        }

        public static CLI.CommandDelegate LongSetterCommand(PropertyInfo info, object objRef)
        {
            return SetterCommand<long>(info, objRef);
        }

        public static CLI.CommandDelegate LongSetterCommand(FieldInfo info, object objRef)
        {
            return SetterCommand<long>(info, objRef);
        }

        public static CLI.CommandDelegate FloatSetterCommand(PropertyInfo info, object objRef)
        {
            return SetterCommand<float>(info, objRef);
        }

        public static CLI.CommandDelegate FloatSetterCommand(FieldInfo info, object objRef)
        {
            return SetterCommand<float>(info, objRef);
        }

        public static CLI.CommandDelegate DoubleSetterCommand(PropertyInfo info, object objRef)
        {
            return SetterCommand<double>(info, objRef);
        }

        public static CLI.CommandDelegate DoubleSetterCommand(FieldInfo info, object objRef)
        {
            return SetterCommand<double>(info, objRef);
        }

        public static CLI.CommandDelegate StringSetterCommand(PropertyInfo info, object objRef)
        {
            return SetterCommand<string>(info, objRef);
        }

        public static CLI.CommandDelegate StringSetterCommand(FieldInfo info, object objRef)
        {
            return SetterCommand<string>(info, objRef);
        }

        /// <summary>
        /// Unlike the generic setter, a missing or unparsable value flips the current value instead
        /// of failing: 'god' turns false into true, while 'god false' sets false. The message says
        /// 'Toggled' in both cases.
        /// </summary>
        public static CLI.CommandDelegate BoolSetterCommand(PropertyInfo info, object objRef)
        {
            Func<string[], string> func = (argv) =>
            {
                var parser = new ArgumentParser();
                parser.ParseArgs(argv);

                bool result;
                if (!parser.TryGetValAt<bool>(1, out result))
                {
                    // The current value is read only when nothing was parsed; the cast requires a
                    // bool-typed property.
                    result = !(bool)info.GetGetMethod(true).Invoke(objRef, null);
                }
                info.GetSetMethod(true).Invoke(objRef, new object[] { result });
                return string.Format("Toggled '{0}' to {1}", info.Name, result.ToString());
            };
            return new CLI.CommandDelegate(func);
        }

        /// <summary>
        /// Field version of the toggle, following the same rules.
        /// </summary>
        public static CLI.CommandDelegate BoolSetterCommand(FieldInfo info, object objRef)
        {
            Func<string[], string> func = (argv) =>
            {
                var parser = new ArgumentParser();
                parser.ParseArgs(argv);

                bool result;
                if (!parser.TryGetValAt<bool>(1, out result))
                {
                    result = !(bool)info.GetValue(objRef);
                }
                info.SetValue(objRef, result);
                return string.Format("Toggled '{0}' to {1}", info.Name, result.ToString());
            };
            return new CLI.CommandDelegate(func);
        }
    }
}

// Stand-in for the Dialogue System's Lua environment: C# methods registered under a name, called
// as a conversation's script or condition would call them. Run understands a call of a registered
// function without arguments, "name()" or "return name()"; a call of a name that is not registered
// logs an error and gives an empty result, as the Dialogue System does.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

namespace PixelCrushers.DialogueSystem
{
    public static class Lua
    {
        private static readonly Regex s_call = new Regex(@"^\s*(return\s+)?([A-Za-z_]\w*)\s*\(\s*\)\s*;?\s*$");
        private static readonly Dictionary<string, (object Target, MethodInfo Method)> s_functions = new Dictionary<string, (object Target, MethodInfo Method)>();

        public static void RegisterFunction(string p_functionName, object p_target, MethodInfo p_method) => s_functions[p_functionName] = (p_target, p_method);

        public static void UnregisterFunction(string p_functionName) => s_functions.Remove(p_functionName);

        public static Result Run(string p_luaCode)
        {
            Match match = s_call.Match(p_luaCode);
            if (!match.Success)
                throw new ArgumentException($"The Lua stand-in only runs calls of registered functions without arguments: {p_luaCode}");

            string name = match.Groups[2].Value;
            if (!s_functions.TryGetValue(name, out (object Target, MethodInfo Method) function))
            {
                Debug.LogError($"Dialogue System: Lua code '{p_luaCode}' calls '{name}', which is not registered");
                return new Result(null);
            }
            object value = function.Method.Invoke(function.Target, BindingFlags.DoNotWrapExceptions, null, null, null);
            return new Result(match.Groups[1].Success ? value : null);
        }

        /// <summary>
        /// The value the code returned (null when it returned nothing).
        /// </summary>
        public readonly struct Result
        {
            private readonly object _value;

            public Result(object p_value)
            {
                _value = p_value;
            }

            public bool AsBool => _value is bool value && value;
        }
    }
}

// Stand-in for the Dialogue System's SymbolExtensions: the method a lambda calls, for registering
// it with Lua.RegisterFunction.
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace PixelCrushers.DialogueSystem
{
    public static class SymbolExtensions
    {
        public static MethodInfo GetMethodInfo(Expression<Action> p_expression) => ((MethodCallExpression)p_expression.Body).Method;
    }
}

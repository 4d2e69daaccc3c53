using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.VF.Settlement.Logic.Aspects;

namespace ElleLia.VF.Settlement.Logic
{
    /// <summary>
    /// The settler living in an object container.
    /// </summary>
    public interface ISettlerAiManager
    {
        IObjectContainer Container { get; }

        SettlerBaseInfoAspect BaseInfo { get; }
        SettlerAttributesAspect Attributes { get; }

        /// <summary>
        /// Each handler may veto hiring the settler for work by returning false.
        /// </summary>
        event Func<bool> OnCanBeHired;

        /// <summary>
        /// True unless an OnCanBeHired handler returns false.
        /// </summary>
        bool CanBeHired();
    }
}

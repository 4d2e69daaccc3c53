using System;
using UnityEngine;

namespace ElleLia.Core.Architecture.Data
{
    /// <summary>
    /// The container of one scene object (a settler, a building, the player ...).
    /// </summary>
    public interface IObjectContainer : IContainer
    {
        Guid Guid { get; }
        GameObject GameObject { get; }
        ISceneContainer Scene { get; }
    }
}

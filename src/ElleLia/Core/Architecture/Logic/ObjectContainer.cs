using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Identification.Logic;
using UnityEngine;

namespace ElleLia.Core.Architecture.Logic
{
    /// <summary>
    /// The container of one scene object. It registers with the scene's GuidSceneManager, when
    /// the scene has one, so it can be found by its guid.
    /// </summary>
    public class ObjectContainer : ElementsContainer, IObjectContainer
    {
        public Guid Guid { get; }
        public GameObject GameObject { get; }
        public ISceneContainer Scene { get; }

        public ObjectContainer(ISceneContainer p_scene, GameObject p_gameObject, Guid p_guid)
        {
            Scene = p_scene;
            GameObject = p_gameObject;
            Guid = p_guid;

            p_scene.GetElement<GuidSceneManager>()?.Register(this);
        }

        public override void DisposeElements()
        {
            base.DisposeElements();
            Scene.GetElement<GuidSceneManager>()?.Unregister(this);
        }
    }
}

using System;
using ElleLia.Core.Architecture.Data;
using ElleLia.Core.Architecture.Logic;
using ElleLia.VF.Settlement.Logic.Aspects;

namespace ElleLia.VF.Settlement.Logic
{
    public class SettlerAiManager : LogicManager<IObjectContainer>, ISettlerAiManager
    {
        public SettlerBaseInfoAspect BaseInfo { get; }
        public SettlerAttributesAspect Attributes { get; } = new SettlerAttributesAspect();

        public event Func<bool> OnCanBeHired;

        public SettlerAiManager(IObjectContainer p_container, string p_name) : base(p_container)
        {
            BaseInfo = new SettlerBaseInfoAspect(p_name);
        }

        public bool CanBeHired()
        {
            if (OnCanBeHired == null)
            {
                return true;
            }

            foreach (Func<bool> handler in OnCanBeHired.GetInvocationList())
            {
                if (!handler())
                {
                    return false;
                }
            }

            return true;
        }
    }
}

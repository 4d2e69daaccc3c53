using System;
using UnityEngine;

namespace ElleLia.Core.Save.Data
{
    /// <summary>
    /// Names one register of the save file; systems subscribe their save and load callbacks to
    /// the register it names.
    /// </summary>
    [CreateAssetMenu(menuName = "Save/Save Container Element Reference", fileName = "Save_Container_Element_Ref")]
    public class SaveContainerElementRefSO : ScriptableObject
    {
        [SerializeField] private string _registerGuid;

        public Guid RegisterGuid => Guid.Parse(_registerGuid);
    }
}

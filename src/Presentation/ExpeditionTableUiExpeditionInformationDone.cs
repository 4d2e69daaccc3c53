/*
 * Done-state expedition panel that adds nothing to the base panel's display and tooltip behaviour.
 */
using UnityEngine;
using ElleLia.VF.Raids.Logic;
using ElleLia.Core.UI.Logic;
using ElleLia.Core.Localization.Logic;

namespace ElleLia.VF.Raids.Presentation
{
    internal class ExpeditionTableUiExpeditionInformationDone : ExpeditionTableUiExpeditionInformation
    {
    }
}

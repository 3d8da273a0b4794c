/*
 * Declares a window behaviour type for decorating that adds nothing to UIWindowBehaviour.
 */
using System;
using Dreamscapes.UI;
using Vellaro.UI.DataBind;
using RSG.Promises;
using Fentaza.Dreamscapes.Audio;
using Fentaza.Dreamscapes.Environment;
using Fentaza.Dreamscapes.UI;
using Fentaza.Dreamscapes.UI.DataBinding;
using UnityEngine;
using UnityEngine.UI;

namespace Fentaza.Dreamscapes.Environment
{
    public class UIDecorate : UIWindowBehaviour
    {

    }
}

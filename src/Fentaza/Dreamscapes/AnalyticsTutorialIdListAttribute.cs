using System;
using UnityEngine;

namespace Fentaza.Dreamscapes
{
    /// <summary>
    /// Inspector choice of a tutorial analytics id from the AnalyticsConst.TutorialID constants.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class AnalyticsTutorialIdListAttribute : PropertyAttribute
    {
    }
}

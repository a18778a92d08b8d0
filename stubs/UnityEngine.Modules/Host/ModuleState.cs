// Host API of the modules stand-in (namespace StandIn, not part of Unity): forgets the modules' own
// static state, to go with StandIn.Engine.Reset between runs in one process (tests): what the pointer
// is over, the current event system and selection, the localization settings and selected locale,
// pending graphic rebuilds and the toggle registry. The host mapping (WebHosts.Map) is kept.
namespace StandIn
{
    public static class ModuleState
    {
        public static void Reset()
        {
            UIPointer.Over = null;
            UIPointer.OverUI = false;
            UnityEngine.EventSystems.EventSystem.ResetState();
            UnityEngine.Localization.Settings.LocalizationSettings.ResetState();
            UnityEngine.UI.Graphic.ResetState();
            UnityEngine.UI.Toggle.ResetState();
        }
    }
}

/*
 * On low-memory devices, closed windows are destroyed and animations are turned off. Called before
 * LowMemoryLogic.Init, it sees Low and applies both.
 */
namespace Gallator.Utils.System.LowMemory
{
    public class LowMemorySettings
    {
        public static void Init()
        {
            winSystem.WindowToRegister.SetOptionDestroyAfterClosing(LowMemoryLogic.isLowMemoryEnvironment);
            Settings.animationsEnabled = !LowMemoryLogic.isLowMemoryEnvironment;
        }
    }
}

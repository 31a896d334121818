using System.Media;

namespace N_Beep
{
    /// <summary>
    /// Plays the system's signal sounds. The sound is played through System.Media, so it works
    /// wherever the framework runs.
    /// </summary>
    public static class CBeep
    {
        public enum EBeepType
        {
            BEEP_EXCLAMATION
        }

        public static void MessageBeep(EBeepType eBeepType)
        {
            if (eBeepType == EBeepType.BEEP_EXCLAMATION) SystemSounds.Exclamation.Play();
        }
    }
}

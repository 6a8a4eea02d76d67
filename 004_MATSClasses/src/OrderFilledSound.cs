/*
 * Plays a 600 Hz, 200 ms beep on a thread-pool thread so the caller isn't blocked. Any exception
 * from the beep comes back through the await and is logged.
 */
using System;
using System.Threading.Tasks;

namespace MATS.Classes
{
    public class OrderFilledSound
    {
        public async Task PlaySoundAsync()
        {
            try
            {
                await Task.Run(() =>
                {
                    Console.Beep(600, 200);
                });
            }
            catch (Exception ex)
            {
                AppControlBox.LogError("PlaySoundAsync", ex.ToString());
            }
        }
    }
}

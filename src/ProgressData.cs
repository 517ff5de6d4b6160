using UnityEngine;

public class ProgressData : MonoBehaviour {

    /// <summary>
    /// This function is used to set the bit shifter of Trivia Cards in the game.
    /// The bit is set to the index, which starts from zero to 29
    /// </summary>
    /// <param name="index"></param>
    
    public static void MarkTriviaAsRead(int index = 0)
    {
        // Index is a bit position in an int, so indices 0 to 30 are usable; index 3 sets value 8.
        StaticVars.TriviaScannedStatus |= (1 << index);
    }

    [ContextMenu("TEST SHIFT 10")]
    public void MarkTriviaAsReadTest() {

        int test = 0;

        test |= 1 << 30;

        Debug.Log("1 << 10 equals" + test);

        // Bit 30 is the highest bit that stays positive, so the "> 0" test works; bit 31 would
        // make the int negative.
        bool isScanned = (test & (1 << 30)) > 0;

        Debug.Log(isScanned + " is the bool at 30th");

        PlayerPrefs.SetInt("ZTestByte", test);

    }

    /// <summary>
    /// This function is used to fetch the scan status of the index.
    /// If false, then the function will return false...
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public static bool ReadTriviaScanStatus(int index = 0)
    {
        return (StaticVars.TriviaScannedStatus & (1 << index)) > 0;
    }

    /// <summary>
    /// This function is used to count the amount of trivia cards read by the player.
    /// </summary>
    /// <returns></returns>
    public static int CountTriviaProgress()
    {
        StaticVars.TriviasScannedAmount = 0;

        // Counts bits 1 to 30 only, so a trivia marked with index 0 is never counted.
        for (int i = 1; i <= 30 ; i++) {
            
            if ((StaticVars.TriviaScannedStatus & (1 << i)) > 0) {
                
                StaticVars.TriviasScannedAmount++;
            }
             
            
        }

        // Counting also saves all progress and settings as a side effect.
        StaticVars.SaveToPlayerPrefs();

        return StaticVars.TriviasScannedAmount;

    }
}

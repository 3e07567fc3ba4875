/*
 * Keeps the store's amount field and slider in step, and destroys the store instance that
 * tyStoreManager hands in.
 */
using UnityEngine;
using UnityEngine.UI;

public class TyInstoreManager : MonoBehaviour
{
        public GameObject storePreHandle;
        public InputField inAmt;
        public Slider inSlider;
        public void CloseStore()
        {
            if (storePreHandle == null)
            {
                Debug.LogError("Store screen not set.");
                return;
            }
            Destroy(storePreHandle);
        }

        public void SlideChange()
        {
            inAmt.text = inSlider.value.ToString();
        }

        public void AmountChange()
        {
            // Text that fails to parse sets amount to 0, and the slider clamps any out-of-range
            // value to its limits.
            float.TryParse(inAmt.text, out float amount);
            inSlider.value = amount;
        }

}

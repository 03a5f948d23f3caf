/*
 * Shows a three-digit number with SVG digit assets. Each character's digit value indexes
 * numberAssets, so the array must hold the digit images in order, with the 0 image at index 0.
 * Close hides the whole display.
 */
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class WeighingNumber : MonoBehaviour
    {
        [SerializeField] private SVGImporter.SVGAsset[] numberAssets;
        [SerializeField] private SVGImporter.SVGRenderer number1;
        [SerializeField] private SVGImporter.SVGRenderer number2;
        [SerializeField] private SVGImporter.SVGRenderer number3;

        public void Close()
        {
            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// The string must start with three digit characters, and only the first three are used.
        /// For example, "050" selects assets 0, 5 and 0. All three renderers are re-enabled on
        /// every update.
        /// </summary>
        public void UpdateWithNumber(string strNumber)
        {
            number1.gameObject.SetActive(true);
            number2.gameObject.SetActive(true);
            number3.gameObject.SetActive(true);

            int number1Value = (int.Parse(strNumber.Substring(0, 1)));
            int number2Value = (int.Parse(strNumber.Substring(1, 1)));
            int number3Value = (int.Parse(strNumber.Substring(2, 1)));

            number1.vectorGraphics = numberAssets[number1Value];
            number2.vectorGraphics = numberAssets[number2Value];
            number3.vectorGraphics = numberAssets[number3Value];
        }
    }
}

// Stands in for the Unity engine: InputField, a Selectable holding the text typed into it, with its end-of-edit event.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        public enum ContentType
        {
            Standard,
            Autocorrected,
            IntegerNumber,
            DecimalNumber,
            Alphanumeric,
            Name,
            EmailAddress,
            Password,
            Pin,
            Custom
        }

        public class SubmitEvent : UnityEvent<string>
        {
        }

        private ContentType contentTypeValue = ContentType.Standard;

        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();

        /// <summary>
        /// Stored as set, while Unity turns null into an empty string and filters the text by line
        /// type and content type.
        /// </summary>
        public string text { get; set; } = "";

        public TouchScreenKeyboardType keyboardType { get; set; }

        // A content type also picks its keyboard, as Unity does.
        public ContentType contentType
        {
            get { return contentTypeValue; }
            set
            {
                // Unity also sets line type, input type and character validation here.
                contentTypeValue = value;
                switch (value)
                {
                    case ContentType.IntegerNumber:
                    case ContentType.DecimalNumber:
                    case ContentType.Pin:
                        keyboardType = TouchScreenKeyboardType.NumberPad;
                        break;
                    case ContentType.Name:
                        keyboardType = TouchScreenKeyboardType.NamePhonePad;
                        break;
                    case ContentType.EmailAddress:
                        keyboardType = TouchScreenKeyboardType.EmailAddress;
                        break;
                    case ContentType.Alphanumeric:
                        keyboardType = TouchScreenKeyboardType.ASCIICapable;
                        break;
                    case ContentType.Custom:
                        break;
                    default:
                        keyboardType = TouchScreenKeyboardType.Default;
                        break;
                }
            }
        }
    }
}

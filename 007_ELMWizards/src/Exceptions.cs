/*
 * Defines the exception types that wizard code throws. TNTWZException is a general wizard failure,
 * and PELVAVIOValidationException is its subtype for input that fails validation. A validation
 * exception can carry the control whose input was rejected. A caller that catches it can then call
 * ShowMessageBalloon to place the message next to that control instead of in a separate dialog.
 * Every constructor simply forwards to its base, so message, inner exception and serialization
 * behave as in PELVAVIOBaseException. The only state added here is the control reference.
 */
using System;
using System.Drawing.Design;
using System.Runtime.Serialization;
using System.Windows.Forms;
using ELM.Common.Utils;

namespace ELM.Wizards
{
    /// <summary>
    /// The PELVAVIO Wizard Exception.
    /// </summary>
    [Serializable()]
    public class TNTWZException : PELVAVIOBaseException
    {
        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public TNTWZException()
            : base()
        {
            // pass on to base class...
        }

        /// <summary>
        /// Initializes a new instance of this class with a specified 
        /// error message.
        /// </summary>
        /// <param name="message"></param>
        public TNTWZException(string message)
            : base(message)
        {
            // pass on to base class...
        }

        /// <summary>
        /// Initializes a new instance of this class with a specified 
        /// error message and a reference to the exception that is the 
        /// root cause of this exception.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="inner"></param>
        public TNTWZException(string message, Exception inner)
            : base(message, inner)
        {
            // pass on to base class...
        }

        /// <summary>
        /// Used for Serializing.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected TNTWZException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {
            // pass on to base class...
        }
    }

    /// <summary>
    /// The PELVAVIO Wizard validation exception.
    /// </summary>
    [Serializable()]
    public class PELVAVIOValidationException : TNTWZException
    {
        /// <summary>
        /// Initializes a new instance of this class.
        /// </summary>
        public PELVAVIOValidationException()
            : base()
        {
            // pass on to base class...
        }

        /// <summary>
        /// Initializes a new instance of this class with a specified 
        /// error message.
        /// </summary>
        /// <param name="message"></param>
        public PELVAVIOValidationException(string message)
            : base(message)
        {
            // pass on to base class...
        }

        /// <summary>
        /// Initializes a new instance of this class with a specified 
        /// error message and a reference to the exception that is the 
        /// root cause of this exception.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="inner"></param>
        public PELVAVIOValidationException(string message, Exception inner)
            : base(message, inner)
        {
            // pass on to base class...
        }

        /// <summary>
        /// Initializes a new instance of this class with a specified 
        /// error message and a reference to the exception that is the 
        /// root cause of this exception and the control that caused the failed validation.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="inner"></param>
        /// <param name="control"></param>
        public PELVAVIOValidationException(string message, Exception inner, Control control)
            : base(message, inner)
        {
            // Goes through the property so the field has a single assignment path. The other
            // constructors leave Control null.
            Control = control;
        }

        /// <summary>
        /// No serialization data is written for it, and the serialization constructor does not read
        /// it back, so a deserialized instance always has a null Control.
        /// </summary>
        private Control m_pControl;

        /// <summary>
        /// Settable after construction, so code that creates the exception without a control can
        /// attach one before the balloon is shown.
        /// </summary>
        public Control Control
        {
            // Null unless the four-argument constructor or the setter supplied a control.
            get { return m_pControl; }
            // Can be replaced at any time; the next ShowMessageBalloon call uses whatever control
            // is current.
            set { m_pControl = value; }
        }

        /// <summary>
        /// Shows the exception's message as a balloon tooltip at the top right of the control.
        /// </summary>
        public void ShowMessageBalloon()
        {
            // Uses the Message given at construction and anchors the balloon to the current
            // Control at the moment of the call.
            PELVAVIOTooltip.Show(this.Message, Control, PELVAVIOTooltip.ToolTipPosition.TopRight);
        }

        /// <summary>
        /// Used for serializing.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        
        protected PELVAVIOValidationException(
            SerializationInfo info,
            StreamingContext context) : base(info, context)
        {

        }
    }

}

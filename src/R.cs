/*
 * Holds the error texts as constant strings. A pane passes one as the error argument of
 * ActivityPropertyPane.Validate, which puts it in the failing control's tooltip and clears it once
 * the check passes.
 */
namespace AutoMate.Resources.Plugins.Dialogs
{
    /// <summary>
    /// The error texts that the panes show beside a field that fails validation.
    /// </summary>
    public static class R
    {
        /// <summary>
        /// Each text is a whole sentence ending in a period, since it is shown exactly as written.
        /// </summary>
        public const string ErrorMissingMessage = "Enter a message.";
        public const string ErrorMissingReturnVariable = "Select the variable that receives the result.";
        public const string ErrorMissingTimeout = "Enter the time after which the dialog is closed.";
        public const string ErrorMissingXPos = "Enter the X position.";
        public const string ErrorMissingYPos = "Enter the Y position.";
        public const string ErrorMissingArray = "Select the array that holds the choices.";
        public const string ErrorMissingIndex = "Enter the index.";
        public const string ErrorMissingDataset = "Select the dataset that holds the choices.";
        public const string ErrorMissingCaptionColumn = "Select the column that holds the captions.";
        public const string ErrorMissingValueColumn = "Enter the column that holds the values.";
        public const string ErrorMissingListItems = "Add at least one choice.";
        public const string ErrorMissingListItemValue = "Enter a value for each choice.";
        public const string ErrorMissingListItemCaption = "Enter a caption for each choice.";
        public const string ErrorSelectOneOrMore = "Select at least one choice.";
        /// <summary>
        /// ClickActionSelector.Validate uses this when a Set variable action has blank variable
        /// text.
        /// </summary>
        public const string ErrorMissingClickActionVariable = "Select the variable that the click action sets.";
    }
}

/*
 * Checks single text inputs against fixed formats and returns a Resultvalidation whose flag says
 * pass or fail and whose message holds the text to show on failure. Each format check starts with
 * the same gate. When required is true, requiredvalidation rejects null or "" and its result is
 * returned unchanged. When required is false, null or "" passes at once with an empty message.
 * Only a non-empty string reaches the format test, so the later Length and Regex calls never see
 * null.
 */
using System.Text.RegularExpressions;

namespace BizBillingApp.Utils
{
    /// <summary>
    /// Pass or fail pair: flag true means the input passed, and on failure message carries the
    /// reason to show the user.
    /// </summary>
    class Resultvalidation
    {   public bool flag;
        public string message;
    }
    class Validation
    {        

        /// <summary>
        /// Fails only for null or the empty string. No trimming is done, so a string of spaces such
        /// as " " passes.
        /// </summary>
        public static Resultvalidation requiredvalidation(string inputstring)
        {
            Resultvalidation result = new Resultvalidation();
            if (inputstring == null)
            {
                result.flag = false;
                result.message = "Value Required";
            }
            else if(inputstring == "")
            {
                result.flag = false;
                result.message = "Value Required";
            }
            else
            {
                result.flag = true;
                result.message = "";
            }
            return result;
        }
        public static Resultvalidation GSTvalidation(string inputstring, bool required)
        {
            Resultvalidation result = new Resultvalidation();
            if (required == true)
            {
                Resultvalidation checkreqd = Validation.requiredvalidation(inputstring);
                if (checkreqd.flag == false)
                {
                    return checkreqd;
                }
            }
            else if (inputstring == "" || inputstring == null) { return new Resultvalidation { flag = true, message = "" }; }
            // Needs exactly 15 characters: two digits, five letters, four digits, one letter, one
            // of 1-9 or a letter, a Z, then one letter or digit. For example "22ABCDE1234F1Z5"
            // passes. IgnoreCase also lets a lowercase z fill the Z position.
            if (System.Text.RegularExpressions.Regex.IsMatch(inputstring, @"\A[0-9]{2}[a-zA-Z]{5}[0-9]{4}[a-zA-Z]{1}[1-9A-Za-z]{1}[Z]{1}[0-9a-zA-Z]{1}\Z",System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                result.flag = true;
                result.message = "";
            }
            else
            {
                result.flag = false;
                result.message = "GST number is not valid !";
            }
            return result;
        }

        public static Resultvalidation PANvalidation(string inputstring, bool required)
        {
            Resultvalidation result = new Resultvalidation();
            if (required == true)
            {
                Resultvalidation checkreqd = Validation.requiredvalidation(inputstring);
                if (checkreqd.flag == false)
                {
                    return checkreqd;
                }
            }
            else if (inputstring == "" || inputstring == null) { return new Resultvalidation { flag = true, message = "" }; }
            // Needs exactly ten characters: five letters, four digits, then one letter.
            // "ABCDE1234F" passes; "ABCDE12345" fails on its last character.
            if (System.Text.RegularExpressions.Regex.IsMatch(inputstring, @"\A[a-zA-Z]{5}[0-9]{4}[a-zA-Z]{1}\Z", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                result.flag = true;
                result.message = "";
            }
            else
            {
                result.flag = false;
                result.message = "PAN number is not valid !";
            }
            return result;
        }

        public static Resultvalidation MobielValidation(string inputstring, bool required)
        {
            Resultvalidation result = new Resultvalidation();
            if (required == true)
            {
                Resultvalidation checkreqd = Validation.requiredvalidation(inputstring);
                if (checkreqd.flag == false)
                {
                    return checkreqd;
                }
            }
            else if (inputstring == "" || inputstring == null) { return new Resultvalidation { flag = true, message = "" }; }
            // Only the length is tested, so any ten characters pass whether or not they are
            // digits. For example "98765 4321", with a space, counts as ten and passes.
            if (inputstring.Length == 10)
            {
                result.flag = true;
                result.message = "";
            }
            else
            {
                result.flag = false;
                result.message = "Mobile number is not valid !";
            }
            return result;
        }
        public static Resultvalidation PINValidation(string inputstring, bool required)
        {
            Resultvalidation result = new Resultvalidation();
            if (required == true)
            {
                Resultvalidation checkreqd = Validation.requiredvalidation(inputstring);
                if (checkreqd.flag == false)
                {
                    return checkreqd;
                }
            }
            else if (inputstring == "" || inputstring == null) { return new Resultvalidation { flag = true, message = "" }; }
            // Same length-only rule, with six characters: "560001" passes and "56001" fails.
            if (inputstring.Length == 6)
            {
                result.flag = true;
                result.message = "";
            }
            else
            {
                result.flag = false;
                result.message = "PinCode is not valid !";
            }
            return result;
        }

        public static Resultvalidation Emailvalidation(string inputstring, bool required)
        {
            Resultvalidation result = new Resultvalidation();
            if (required == true)
            {
                Resultvalidation checkreqd = Validation.requiredvalidation(inputstring);
                if (checkreqd.flag == false)
                {
                    return checkreqd;
                }
            }
            else if (inputstring == "" || inputstring == null) { return new Resultvalidation { flag = true, message = "" }; }
            if (System.Text.RegularExpressions.Regex.IsMatch(inputstring, @"\A(?:[a-z0-9!#$%&'*+/=?^_`{|}~-]+(?:\.[a-z0-9!#$%&'*+/=?^_`{|}~-]+)*@(?:[a-z0-9](?:[a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[a-z0-9-]*[a-z0-9])?)\Z", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                result.flag = true;
                result.message = "Login sucessful!";
            }
            else
            {
                result.flag = false;
                result.message = "Email is not valid !";
            }
            return result;
        }

        public static Resultvalidation UserNamevalidation(string inputstring, bool required)
        {
            Resultvalidation result = new Resultvalidation();
            if (required == true)
            {
                Resultvalidation checkreqd = Validation.requiredvalidation(inputstring);
                if (checkreqd.flag == false)
                {
                    return checkreqd;
                }
            }
            else if (inputstring == "" || inputstring == null) { return new Resultvalidation { flag = true, message = "" }; }

            // Counts characters without trimming, so "ab " with a trailing space reaches three and
            // passes.
            if (inputstring.Length >= 3)
            {
                result.flag = true;
                result.message = "";
            }
            else
            {
                result.flag = false;
                result.message = "Enter at least 3 characters.";
            }
            return result;
        }

        /// <summary>
        /// Only the required gate applies: with required false every input passes, null included.
        /// </summary>
        public static Resultvalidation NotEnptyvalidation(string inputstring, bool required)
        {
            Resultvalidation result = new Resultvalidation();
            if (required == true)
            {
                Resultvalidation checkreqd = Validation.requiredvalidation(inputstring);
                if (checkreqd.flag == false)
                {
                    return checkreqd;
                }
            }          
            result.flag = true;
            result.message = "";            
            return result;
        }

    }
}

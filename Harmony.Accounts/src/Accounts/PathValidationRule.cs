/*
 * Validates file-path text for WPF bindings. An empty value passes, and so does a path that names
 * an existing file. Otherwise the parent directory must be absolute, containing ":\" or "\\", and
 * must be creatable. Any exception becomes a failure whose message starts with "Illegal characters
 * or ".
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Controls;

namespace Accounts
{
    /// <summary>
    ///     creates not existing directory during validation
    /// </summary>
    public sealed class PathValidationRule : ValidationRule
    {
        public PathValidationRule()
        {
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string directory;
            string path = string.Empty;
            DirectoryInfo info;
            try
            {
                // A null value makes Length throw, and a non-string value makes the cast throw;
                // both go to the catch below and fail.
                if (((string) value).Length > 0)
                {
                    path = (string) value;
                }
                else
                {
                    return new ValidationResult(true, null);
                }
            }
            catch (Exception ex)
            {
                return new ValidationResult(false, "Illegal characters or " + ex.Message);
            }

            if (!File.Exists(path))
            {
                directory = string.Empty;
                try
                {
                    directory = Path.GetDirectoryName(path);
                }
                catch (Exception ex)
                {
                    return new ValidationResult(false, "Illegal characters or " + ex.Message);
                }

                try
                {
                    // For example, C:\logs\a.txt has directory C:\logs and passes, while
                    // logs\a.txt has directory logs and fails. A root path gives a null directory,
                    // so Contains throws and the catch reports it.
                    if (!directory.Contains(@":\") && !directory.Contains(@"\\"))
                    {
                        return new ValidationResult(false, "Missing fully-quallifide path");
                    }

                    bool existed = Directory.Exists(directory);
                    info = Directory.CreateDirectory(directory);
                    if (!info.Exists)
                    {
                        return new ValidationResult(false, "Does not exist and cannot be created");
                    }

                    // Removes the directory again when it was created only by this check, and
                    // leaves one that already existed untouched.
                    if (!existed)
                    {
                        info.Delete();
                    }
                }
                catch (Exception ex)
                {
                    return new ValidationResult(false, "Illegal characters or " + ex.Message);
                }
            }

            return new ValidationResult(true, null);
        }
    }
}

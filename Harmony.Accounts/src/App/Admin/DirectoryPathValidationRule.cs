/*
 * Checks a directory path for a WPF binding. Empty text passes, and anything that is not a string
 * fails. One trailing semicolon is allowed. A path that does not exist yet passes only if it
 * contains a colon or a double backslash and can be created and removed again.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Controls;

namespace App.Admin {
    public sealed class DirectoryPathValidationRule : ValidationRule {
        public DirectoryPathValidationRule() {
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo) {
            var path = string.Empty;
            try {
                // A null value throws on Length and a non-string throws on the cast; both reach
                // the catch and fail as illegal characters.
                if (((string)value).Length > 0) {
                    path = (string)value;
                } else {
                    return new ValidationResult(true, null);
                }
            } catch (Exception error) {
                return new ValidationResult(false, "Illegal characters: " + error.Message);
            }

            // "C:\a;" passes and is trimmed to "C:\a"; Trim also strips any leading semicolons.
            if (path.Contains(";") && !path.EndsWith(";")) {
                return new ValidationResult(false, "Only one path can end with a semicolon");
            } else {
                path = path.Trim(';');
            }

            if (!Directory.Exists(path)) {
                try {
                    // A colon or a double backslash anywhere in the text is required, so a
                    // relative name such as "data" fails here without touching the disk.
                    if (!path.Contains(@":") && !path.Contains(@"\\")) {
                        return new ValidationResult(false, "Invalid directory format");
                    }

                    // Creates the directory only to prove it can be made, then deletes it with every
                    // missing parent it created, so the check leaves nothing behind.
                    var created = new DirectoryInfo(path);
                    // For C:\data\x\y with only C:\data existing, the loop stops at C:\data\x, so
                    // the recursive delete removes x and y.
                    while (created.Parent != null && !created.Parent.Exists) {
                        created = created.Parent;
                    }
                    var dirInfo = Directory.CreateDirectory(path);
                    if (!dirInfo.Exists) {
                        return new ValidationResult(false, "New directory could not be created");
                    }

                    created.Delete(true);
                } catch (Exception error) {
                    return new ValidationResult(false, "System path error: " + error.Message);
                }
            }

            return new ValidationResult(true, null);
        }
    }
}

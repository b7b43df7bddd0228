/*
 * Action sending a string-to-string map of error details; the dictionary is kept by reference, not
 * copied.
 */
using System.Collections.Generic;

namespace mercApp.core.actions {
    public class ReportClientError : AAction<DefaultResult> {
        public Dictionary<string, string> data;

        public ReportClientError(Dictionary<string, string> data) {
            this.data = data;
        }
    }
}

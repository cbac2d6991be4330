/*
 * Asks WMI in root\WMI for the storage drivers' failure-prediction flags and folds them into one
 * verdict with a short text. Any row predicting failure returns false at once. Rows with no
 * failure give true, and no rows give null. A query that throws or times out also gives null, but
 * with its own text.
 */
using System;
using System.Management;

namespace BoostPC
{
    public static class DriveHealthDetector
    {
        public static (bool? ok, string detail) TryGetSmartStatus()
        {
            try
            {
                var scope = new ManagementScope(@"root\WMI") { Options = { Timeout = TimeSpan.FromSeconds(2) } };
                var query = new ObjectQuery("SELECT PredictFailure FROM MSStorageDriver_FailurePredictStatus");
                using var s = new ManagementObjectSearcher(scope, query)
                {
                    Options = new EnumerationOptions { ReturnImmediately = true, Timeout = TimeSpan.FromSeconds(2) }
                };

                bool any = false;
                using var results = s.Get();
                foreach (ManagementObject o in results)
                {
                    // Disposes each WMI object at the end of its iteration, including on the early
                    // return.
                    using var _ = o;
                    any = true;
                    if (o["PredictFailure"] is bool b && b)
                        return (false, "SMART predicts failure");
                }

                return any ? (true, "SMART OK") : (null, "SMART status not available");
            }
            catch
            {
                return (null, "SMART query blocked/unavailable");
            }
        }
    }
}

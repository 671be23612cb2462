/*
 * Grants component licenses. At design time it needs a charting value under a ComponentLicenses
 * registry key on the local machine, and at run time it hands out a license with no check. Both
 * license types report the licensed type's full name as their key and hold no resources to
 * release.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;

namespace IxvoTran.Charting.WebForms
{
    public class RegistryLicenseProvider : LicenseProvider
    {
        private class RegLicense : License
        {
            private RegistryLicenseProvider owner;
            private Type type;

            public RegLicense(RegistryLicenseProvider owner, Type type)
            {
                this.owner = owner;
                this.type = type;
            }

            public override string LicenseKey
            {
                get { return this.type.FullName; }
            }

            public override void Dispose()
            {
            }
        }

        private class RuntimeRegLicense : License
        {
            private RegistryLicenseProvider owner;
            private Type type;

            public RuntimeRegLicense(RegistryLicenseProvider owner, Type type)
            {
                this.owner = owner;
                this.type = type;
            }

            public override string LicenseKey
            {
                get { return this.type.FullName; }
            }

            public override void Dispose()
            {
            }
        }

        public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
        {
            if (context.UsageMode == LicenseUsageMode.Designtime)
            {
                // The first path is tried, and the Wow6432Node path is tried only when the first
                // key is absent.
                RegistryKey key = Registry.LocalMachine.OpenSubKey(
                     @"Software\IxvoTran\ComponentLicenses");

                if (key == null)
                    key = Registry.LocalMachine.OpenSubKey(
                     @"Software\Wow6432Node\IxvoTran\ComponentLicenses");

                // Design mode is flagged on any chart instance before the license check, so it is
                // set even when no license is found.
                if (instance is Chart)
                {
                    Chart chart = instance as Chart;
                    // set the InDesignMode flag of the chart
                    chart.InDesignMode = true; 
                }
                // Only the presence of the value is checked; its contents are not read.
                if (key != null && key.GetValue("IxvoTran.Charting") != null)
                {
                    return new RegLicense(this, type);
                }
                else
                {
                    // With allowExceptions false, a missing license returns null instead of
                    // throwing a LicenseException.
                    if (allowExceptions)
                        throw new LicenseException(type, instance,
                            "Couldn''t get design-time license for ''" + type.FullName + "''");
                    else
                        return null;
                }
            }
            else
            {
                // Outside design time, every request gets a license, whatever the registry holds.
                return new RuntimeRegLicense(this, type);
            }
        }
    }

}

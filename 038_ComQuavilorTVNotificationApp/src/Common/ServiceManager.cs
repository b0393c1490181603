/*
 * Reads and updates the notification service's registry of services in its SQLite database,
 * opening a fresh connection for every call and closing it at the end. Both queries select the
 * same eight columns in a fixed order, and Read maps them by position, so the select lists and
 * Read must change together. Null text becomes an empty string, and option columns go through
 * Flag, which accepts the "True"/"False" text that SetServiceOnOff writes. A missing database file
 * or any exception yields null, an empty list or false instead of an error, and any exception is
 * logged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Com.Quavilor.TV.NotificationApp.Models;
using Mono.Data.Sqlite;

namespace Com.Quavilor.TV.NotificationApp
{
    /// <summary>
    /// The services that post notifications, as the notification service keeps them: its database
    /// <c>.notification-serviceapp.db</c> (table <c>service_info</c>) in the shared folder.
    /// </summary>
    public static class ServiceManager
    {
        /// <summary>
        /// With no shared resource path, the file name stands alone, relative to the working
        /// directory.
        /// </summary>
        private static string DbPath => Path.Combine(Resource.SharedResPath ?? string.Empty, ".notification-serviceapp.db");

        /// <summary>The service with the id, or null when it is not registered (or the database can't be read).</summary>
        public static ServiceInfo GetService(string serviceId)
        {
            if (serviceId == null || !File.Exists(DbPath))
            {
                return null;
            }
            try
            {
                using (var connection = Open())
                using (var cmd = new SqliteCommand("select service_id, service_name, service_name_sid, service_icon, service_default_option, service_onoff_option, service_show_popup, service_popup_name from service_info where service_id = @id;", connection))
                {
                    // Bound as a parameter, so the id is not part of the SQL text.
                    cmd.Parameters.AddWithValue("@id", serviceId);
                    using (var reader = cmd.ExecuteReader())
                    {
                        // Only the first matching row is used.
                        return reader.Read() ? Read(reader) : null;
                    }
                }
            }
            catch (Exception e)
            {
                NotiLogger.Error("Failed to read the service " + serviceId + ": " + e.Message);
                return null;
            }
        }

        /// <summary>The registered services in the order the service registered them; empty when none can be read.</summary>
        public static List<ServiceInfo> GetServices()
        {
            var services = new List<ServiceInfo>();
            if (!File.Exists(DbPath))
            {
                return services;
            }
            try
            {
                using (var connection = Open())
                using (var cmd = new SqliteCommand("select service_id, service_name, service_name_sid, service_icon, service_default_option, service_onoff_option, service_show_popup, service_popup_name from service_info order by rowid;", connection))
                using (var reader = cmd.ExecuteReader())
                {
                    // An exception while reading rows ends the loop through the catch, and the
                    // services read so far are returned.
                    while (reader.Read())
                    {
                        services.Add(Read(reader));
                    }
                }
            }
            catch (Exception e)
            {
                NotiLogger.Error("Failed to read the services: " + e.Message);
            }
            return services;
        }

        /// <summary>
        /// Column indices follow the select lists: 4 is the default option, 5 on/off, 6 the popup
        /// flag and 7 the popup name.
        /// </summary>
        private static ServiceInfo Read(SqliteDataReader reader)
        {
            var service = new ServiceInfo
            {
                service_id = Text(reader[0]),
                service_name = Text(reader[1]),
                service_name_sid = Text(reader[2]),
                service_icon = Text(reader[3]),
                service_default_option = Flag(reader[4]),
                service_show_popup = Flag(reader[6]),
                service_popup_name = Text(reader[7]),
            };
            service.service_onoff_option = Flag(reader[5]);
            return service;
        }

        /// <summary>Switches a registered service's notifications on or off; false when it is not registered.</summary>
        public static bool SetServiceOnOff(string serviceId, bool on)
        {
            if (serviceId == null || !File.Exists(DbPath))
            {
                return false;
            }
            try
            {
                using (var connection = Open())
                using (var cmd = new SqliteCommand("update service_info set service_onoff_option = @on where service_id = @id;", connection))
                {
                    // Written as "True" or "False", the text Flag reads back.
                    cmd.Parameters.AddWithValue("@on", on.ToString());
                    cmd.Parameters.AddWithValue("@id", serviceId);
                    // False when no row has this id.
                    return cmd.ExecuteNonQuery() > 0;
                }
            }
            catch (Exception e)
            {
                NotiLogger.Error("Failed to update the service " + serviceId + ": " + e.Message);
                return false;
            }
        }

        private static SqliteConnection Open()
        {
            var builder = new SqliteConnectionStringBuilder();
            builder.DataSource = DbPath;
            // Already open when returned; callers dispose it with using.
            var connection = new SqliteConnection(builder.ConnectionString);
            connection.Open();
            return connection;
        }

        private static string Text(object value) => value == null || value is DBNull ? string.Empty : value.ToString();

        /// <summary>The service keeps its options as text ("True"/"False"); a number counts when not 0.</summary>
        private static bool Flag(object value)
        {
            string text = Text(value);
            if (bool.TryParse(text, out bool flag))
            {
                return flag;
            }
            // Example: "1" or "-3" give true; "0", "" or "yes" give false.
            return long.TryParse(text, out long number) && number != 0;
        }
    }
}

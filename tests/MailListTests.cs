/*
 * Runs FrmMailList and FrmCompose against a temporary database file. The constructor saves the
 * user's DBFile registry value, points it at a temp file and creates the tables from schema.sql;
 * Dispose restores or deletes the value and removes the file. Each test seeds rows through Execute
 * and shows the list on its own STA thread with WithList. It clicks buttons with PerformClick,
 * answers the modal windows they open with Answer timers, and compares the listed rows through
 * Rows. Tests run one at a time because they all share that one registry value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolvoTor.Tests {
    /// <summary>
    /// The real forms on a database made from the schema, with the DBFile setting pointed at it
    /// and put back afterwards.
    /// </summary>
    public class MailListTests : IDisposable
    {
        /// <summary>
        /// GetTempFileName creates an empty file, and the schema script then turns it into the test
        /// database.
        /// </summary>
        private readonly string dbFile = Path.GetTempFileName();
        /// <summary>
        /// Null when the user had no DBFile value, so Dispose deletes the value instead of writing
        /// one back.
        /// </summary>
        private readonly object savedDBFile;

        public MailListTests() {
            savedDBFile = Registry.GetValue(@"HKEY_CURRENT_USER\Software\SolvoTor", "DBFile", null);
            SetDBFile(dbFile);
            // schema.sql is read from the test output folder, so it must be copied there with the
            // build.
            Execute(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema.sql")));
        }

        public void Dispose() {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\SolvoTor")) {
                if (savedDBFile == null) {
                    // Passing false makes DeleteValue not throw when the value is already absent.
                    key.DeleteValue("DBFile", false);
                } else {
                    key.SetValue("DBFile", savedDBFile);
                }
            }
            File.Delete(dbFile);
        }

        /// <summary>
        /// Opens a fresh connection for each call, so the file is not held open between calls while
        /// the forms use it. ExecuteScalar returns the first column of the first row, or null when
        /// the statement returns none, so one helper both seeds and queries.
        /// </summary>
        private object Execute(string sql) {
            using (SqliteConnection con = new SqliteConnection("Data Source=" + dbFile)) {
                con.Open();
                using (SqliteCommand cmd = new SqliteCommand(sql, con)) {
                    return cmd.ExecuteScalar();
                }
            }
        }

        private static void SetDBFile(string file) {
            // FrmCompose reads this value in its constructor, so a change applies to compose
            // windows opened afterwards.
            Registry.SetValue(@"HKEY_CURRENT_USER\Software\SolvoTor", "DBFile", file);
        }

        // Shows the list, as the program does, on a thread of its own.
        private static void WithList(Action<FrmMailList> body) {
            OnWindowThread(() => {
                // The list is created and disposed on the window thread itself.
                using (FrmMailList list = new FrmMailList()) {
                    // Show, not ShowDialog, so body runs at once. The modal windows that body's
                    // clicks open run their own message loops, and those loops drive the Answer
                    // timers.
                    list.Show();
                    body(list);
                }
            });
        }

        // Runs body on an STA thread of its own; fails instead of hanging.
        internal static void OnWindowThread(Action body) {
            Exception error = null;
            Thread thread = new Thread(() => {
                try {
                    body();
                } catch (Exception ex) {
                    // The exception is kept and rethrown by the waiting thread, so xUnit sees it
                    // as this test's failure.
                    error = ex;
                }
            });
            // Background, so a thread stuck in a window cannot keep the process alive after the
            // timeout.
            thread.IsBackground = true;
            // Windows Forms windows and modal loops need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // Waits at most 60000 ms. A dialog nobody answered keeps its modal loop running and
            // fails this assert instead of hanging the run.
            Assert.True(thread.Join(60000), "a window was left open");
            if (error != null) {
                // The original exception is kept as InnerException, with its stack trace.
                throw new Exception(error.Message, error);
            }
        }

        // While the returned timer lives, the first modal window of type T (T = Form for a message
        // box) that opens, and that "which" accepts if given, is answered.
        internal static IDisposable Answer<T>(Action<T> answer, Func<T, bool> which = null) where T : Form {
            // A Windows Forms timer ticks only while the creating thread pumps messages, here
            // inside the modal window that the click opens.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += (sender, e) => {
                // Every 100 ms, the first visible modal T that "which" accepts is taken. "which"
                // may run on windows it then rejects, so a filter like HashSet.Add claims a window
                // for the first timer that sees it, and the other timers are refused it.
                T dialog = Application.OpenForms.OfType<T>().FirstOrDefault(form => form.Visible && form.Modal && (which == null || which(form)));
                if (dialog != null) {
                    // Stopped before answering, so each timer answers at most one window.
                    timer.Stop();
                    answer(dialog);
                }
            };
            timer.Start();
            // Disposing the timer in a using block stops it when the click returns, even if no
            // window matched.
            return timer;
        }

        /// <summary>
        /// Each item becomes its subitems joined by "|". The expected strings concatenate a
        /// DateTime, which formats it in the current culture, so the tests rely on the list showing
        /// times the same way.
        /// </summary>
        private static string[] Rows(FrmMailList list) {
            return list.ListView1.Items.Cast<ListViewItem>()
                .Select(item => string.Join("|", item.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(sub => sub.Text)))
                .ToArray();
        }

        [Fact]
        public void ListShowsStoredMessages() {
            DateTime first = new DateTime(2027, 1, 2, 9, 30, 0), second = new DateTime(2027, 3, 4, 18, 0, 0);
            // IDs are given explicitly so the assertion below can check that each item's Tag holds
            // its ID as a string.
            Execute("insert into MailingMessage (MessageID, Subject, Body, ScheduleAt, Status) values " +
                    "(7, 'First', 'a', '2027-01-02 09:30:00', 'Scheduled'), (9, 'Second', 'b', '2027-03-04 18:00:00', 'Stopped')");
            WithList(list => {
                Assert.Equal(new[] { "First|" + first + "|Scheduled", "Second|" + second + "|Stopped" }, Rows(list));
                Assert.Equal(new object[] { "7", "9" }, list.ListView1.Items.Cast<ListViewItem>().Select(item => item.Tag));
            });
        }

        [Fact]
        public void AddAndEditStoreTheMessage() {
            DateTime old = new DateTime(2027, 1, 2, 9, 30, 0), added = new DateTime(2027, 5, 6, 7, 8, 0), changed = new DateTime(2028, 2, 3, 4, 5, 0);
            Execute("insert into MailingMessage (Subject, Body, ScheduleAt, Status) values ('Old', 'Old body', '2027-01-02 09:30:00', 'Stopped')");
            WithList(list => {
                bool opened = false;
                // Edit with nothing selected must open no compose window. If one opened, this
                // answer would cancel it and set opened.
                using (Answer<FrmCompose>(compose => { opened = true; compose.Button2.PerformClick(); })) {
                    list.Button2.PerformClick();
                }
                Assert.False(opened, "Edit with no row selected opened the compose window");

                // Add opens an empty compose window. Its OK inserts the row, which the list then
                // shows after the seeded one with Status Scheduled.
                using (Answer<FrmCompose>(compose => {
                    Assert.Equal("", compose.TextBox1.Text);
                    compose.TextBox1.Text = "New";
                    compose.TextBox2.Text = "New body";
                    compose.DateTimePicker1.Value = added;
                    compose.Button1.PerformClick();
                })) {
                    list.Button1.PerformClick();
                }
                Assert.Equal(new[] { "Old|" + old + "|Stopped", "New|" + added + "|Scheduled" }, Rows(list));

                // Edit opens the selected message; Cancel stores nothing, OK changes all but Status.
                list.ListView1.Items[0].Selected = true;
                using (Answer<FrmCompose>(compose => {
                    // The picker's Value must equal the stored time exactly, seconds included.
                    Assert.Equal(new object[] { "Old", "Old body", old }, new object[] { compose.TextBox1.Text, compose.TextBox2.Text, compose.DateTimePicker1.Value });
                    compose.TextBox1.Text = "Cancelled";
                    compose.Button2.PerformClick();
                })) {
                    list.Button2.PerformClick();
                }
                // Cancel stored nothing, so row 0 still shows the seeded values.
                Assert.Equal("Old|" + old + "|Stopped", Rows(list)[0]);

                list.ListView1.Items[0].Selected = true;
                using (Answer<FrmCompose>(compose => {
                    compose.TextBox1.Text = "Changed";
                    compose.TextBox2.Text = "Changed body";
                    compose.DateTimePicker1.Value = changed;
                    compose.Button1.PerformClick();
                })) {
                    list.Button2.PerformClick();
                }
                // Status stays Stopped, since the update sets only subject, body and time.
                Assert.Equal(new[] { "Changed|" + changed + "|Stopped", "New|" + added + "|Scheduled" }, Rows(list));

                list.ListView1.Items[0].Selected = true;
                using (Answer<FrmCompose>(compose => {
                    // Reopening shows that the body, which the list rows leave out, was stored
                    // too.
                    Assert.Equal("Changed body", compose.TextBox2.Text);
                    compose.Button2.PerformClick();
                })) {
                    list.Button2.PerformClick();
                }
            });
        }

        [Fact]
        public void RemoveDeletesOnlyWithOK() {
            Execute("insert into MailingMessage (Subject, Body, ScheduleAt, Status) values " +
                    "('One', 'a', '2027-01-02 09:30:00', 'Scheduled'), ('Two', 'b', '2027-03-04 18:00:00', 'Stopped')");
            string two = "Two|" + new DateTime(2027, 3, 4, 18, 0, 0) + "|Stopped";
            WithList(list => {
                bool asked = false;
                // Setting DialogResult closes the box with that result. With nothing selected, no
                // box should appear at all.
                using (Answer<Form>(box => { asked = true; box.DialogResult = DialogResult.Cancel; })) {
                    list.Button4.PerformClick();
                }
                Assert.False(asked, "Remove with no row selected asked to delete");

                list.ListView1.Items[0].Selected = true;
                using (Answer<Form>(box => box.DialogResult = DialogResult.Cancel)) {
                    list.Button4.PerformClick();
                }
                // Cancel in the question box deleted nothing.
                Assert.Equal(2, Rows(list).Length);

                list.ListView1.Items[0].Selected = true;
                using (Answer<Form>(box => box.DialogResult = DialogResult.OK)) {
                    list.Button4.PerformClick();
                }
                // OK deleted the selected first row, leaving only Two.
                Assert.Equal(new[] { two }, Rows(list));

                // A delete that fails, here refused by a trigger, is reported, and the reload
                // after it still shows what is stored. Each box is answered once, by whichever
                // answer adds it to the set: the question and the error, and no load error.
                Execute("create trigger Refuse before delete on MailingMessage begin select raise(abort, 'refused'); end");
                // Three is added behind the list's back and must still be listed after the failed
                // delete, which proves the reload read the file.
                Execute("insert into MailingMessage (Subject, Body, ScheduleAt, Status) values ('Three', 'c', '2027-05-06 07:08:00', 'Scheduled')");
                list.ListView1.Items[0].Selected = true;
                HashSet<Form> boxes = new HashSet<Form>();
                // Three timers, but only two boxes may appear. A load error box would be claimed
                // by the spare timer and raise the count to three.
                using (Answer<Form>(box => box.DialogResult = DialogResult.OK, boxes.Add))
                using (Answer<Form>(box => box.DialogResult = DialogResult.OK, boxes.Add))
                using (Answer<Form>(box => box.DialogResult = DialogResult.OK, boxes.Add)) {
                    list.Button4.PerformClick();
                }
                Assert.Equal(2, boxes.Count);
                Assert.Equal(new[] { two, "Three|" + new DateTime(2027, 5, 6, 7, 8, 0) + "|Scheduled" }, Rows(list));
            });
        }

        [Fact]
        public void CloneCopiesTheSelectedMessage() {
            Execute("insert into MailingMessage (Subject, Body, ScheduleAt, Status) values ('One', 'Body one', '2027-01-02 09:30:00', 'Stopped'), ('Two', 'b', '2027-03-04 18:00:00', 'Scheduled')");
            WithList(list => {
                // With nothing selected, Clone adds no row.
                list.Button5.PerformClick();
                Assert.Equal(2, Rows(list).Length);

                list.ListView1.Items[0].Selected = true;
                list.Button5.PerformClick();
                string one = "One|" + new DateTime(2027, 1, 2, 9, 30, 0) + "|Stopped";
                Assert.Equal(new[] { one, "Two|" + new DateTime(2027, 3, 4, 18, 0, 0) + "|Scheduled", one }, Rows(list));
                // The copy gets an ID of its own.
                Assert.NotEqual(list.ListView1.Items[0].Tag, list.ListView1.Items[2].Tag);
            });
            // Runs after the window thread has ended. The seeded rows take IDs 1 and 2, so the
            // clone is expected at 3, and it must carry the body, which the list does not show.
            Assert.Equal("Body one", Execute("select Body from MailingMessage where MessageID = 3"));
        }

        [Fact]
        public void StopStopsTheSelectedMessage() {
            Execute("insert into MailingMessage (Subject, Body, ScheduleAt, Status) values ('One', 'a', '2027-01-02 09:30:00', 'Scheduled'), ('Two', 'b', '2027-03-04 18:00:00', 'Scheduled')");
            string one = "One|" + new DateTime(2027, 1, 2, 9, 30, 0), two = "Two|" + new DateTime(2027, 3, 4, 18, 0, 0);
            WithList(list => {
                // With nothing selected, Stop changes no status.
                list.Button3.PerformClick();
                Assert.Equal(new[] { one + "|Scheduled", two + "|Scheduled" }, Rows(list));

                list.ListView1.Items[1].Selected = true;
                // Only the selected second row turns Stopped.
                list.Button3.PerformClick();
                Assert.Equal(new[] { one + "|Scheduled", two + "|Stopped" }, Rows(list));
            });
        }

        // A failed load must close the connection, or no later load can open it again.
        [Fact]
        public void AGoodDatabaseLoadsAfterAFailedLoad() {
            // The empty temp file has no MailingMessage table, so loading from it fails.
            string noTable = Path.GetTempFileName();
            try {
                WithList(list => {
                    // Reloads through Add answered with Cancel; true when the load showed an error.
                    Func<bool> reloadFails = () => {
                        bool failed = false;
                        // FrmCompose is excluded so this timer answers only the load error box.
                        // The second timer cancels the compose window that Add opens.
                        using (Answer<Form>(box => { failed = true; box.DialogResult = DialogResult.OK; }, form => !(form is FrmCompose)))
                        using (Answer<FrmCompose>(compose => compose.Button2.PerformClick())) {
                            list.Button1.PerformClick();
                        }
                        return failed;
                    };
                    // The next reload reads the table-less file.
                    SetDBFile(noTable);
                    Assert.True(reloadFails(), "a database without the table loaded without an error");

                    // Written to the good database while the list points elsewhere, so seeing this
                    // row proves that a fresh load succeeded.
                    Execute("insert into MailingMessage (Subject, Body, ScheduleAt, Status) values ('One', 'a', '2027-01-02 09:30:00', 'Scheduled')");
                    SetDBFile(dbFile);
                    Assert.False(reloadFails(), "the good database did not load");
                    Assert.Equal(new[] { "One|" + new DateTime(2027, 1, 2, 9, 30, 0) + "|Scheduled" }, Rows(list));
                });
            } finally {
                // Removed even when an assertion failed, so no temp file is left behind.
                File.Delete(noTable);
            }
        }
    }
}

CREATE TABLE MailingMessage (
    MessageID INTEGER PRIMARY KEY AUTOINCREMENT,
    Subject TEXT,
    Body TEXT,
    ScheduleAt DATETIME,
    Status TEXT
);

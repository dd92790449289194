-- Tables of the stand-ins for the intranet host's task list and mail service (stubs/Isor.cs)
-- and for the TIF queue to the CRM (stubs/Tif.cs): each records what it was given, to be read back.
-- Loaded after the library schema into the database limitmachine, as role limitmachine.
DROP SCHEMA IF EXISTS host CASCADE;
CREATE SCHEMA host;

-- RM.TaskDb.CreateTask
CREATE TABLE host.task (
    task_id         serial PRIMARY KEY,
    task_definition text,
    text            text,
    object_type     text,
    object_id       integer,
    url_type        text,
    url             text,
    deadline        timestamp,
    notice_days     integer,
    warning_days    integer,
    report_days     integer,
    user_name       text,
    created         timestamp NOT NULL DEFAULT now()
);

-- RB.Isor.Common.Services.Mail.SendEmail
CREATE TABLE host.mail (
    mail_id  serial PRIMARY KEY,
    user_id  integer NOT NULL,
    subject  text NOT NULL,
    message  text,
    created  timestamp NOT NULL DEFAULT now()
);

-- TIFQueueProcessor.TIFQueueProcessor.EnqueueMessage
CREATE TABLE host.tif_message (
    message_id  serial PRIMARY KEY,
    message_key text,
    system      text,
    app         text,
    version     text,
    operation   text,
    object_id   integer,
    entity_type text,
    message     text,
    user_name   text,
    created     timestamp NOT NULL DEFAULT now()
);

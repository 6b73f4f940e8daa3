// Creates the database {0}. The stand-in server (MariaDB) keeps no files per database, so the
// data file {1} of {2} MB and the log file {3} of {4} MB are recorded in its comment.
CREATE DATABASE `{0}` CHARACTER SET utf8mb4 COLLATE utf8mb4_bin
COMMENT 'data {1} {2} MB, log {3} {4} MB';
GO

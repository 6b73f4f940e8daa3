// Creates the login {5} when it is missing and gives it the database {0}.
CREATE USER IF NOT EXISTS '{5}'@'%' IDENTIFIED BY '{6}';
GRANT ALL PRIVILEGES ON `{0}`.* TO '{5}'@'%';
GO

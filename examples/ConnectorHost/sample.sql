-- A small table for the connector: two hierarchy columns (region, city), one NULL in each,
-- a property column (author) and binary content.
DROP TABLE IF EXISTS sample_files;
CREATE TABLE sample_files (
    id integer PRIMARY KEY,
    name varchar(200) NOT NULL,
    content bytea,
    author varchar(100),
    region varchar(50),
    city varchar(50)
);
INSERT INTO sample_files VALUES
    (1, 'report.txt', convert_to('Quarterly report for the north', 'UTF8'), 'Ann', 'North', 'Oslo'),
    (2, 'notes.txt', convert_to('Meeting notes', 'UTF8'), 'Bob', 'North', 'Tromsø'),
    (3, 'plan.txt', convert_to('Project plan', 'UTF8'), 'Eve', 'West', NULL),
    (4, 'logo.png', decode('89504e470d0a1a0a0000000d49484452', 'hex'), 'Ann', NULL, 'Bergen');

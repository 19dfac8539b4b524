CREATE DATABASE IF NOT EXISTS specdb;
USE specdb;
CREATE TABLE IF NOT EXISTS tbSpecification (
    SpecID INT AUTO_INCREMENT PRIMARY KEY,
    SpecNm VARCHAR(100) NOT NULL,
    SpecDescription VARCHAR(500) NOT NULL
) ENGINE=InnoDB;
CREATE TABLE IF NOT EXISTS tbAuditData (
    AuditID INT AUTO_INCREMENT PRIMARY KEY,
    UserId INT,
    ActionTime VARCHAR(20),
    ActionCategory INT,
    RecordId INT,
    TableName VARCHAR(150),
    ActionComment INT,
    Status VARCHAR(50)
) ENGINE=InnoDB;
DROP PROCEDURE IF EXISTS sp_tbSpecification;
DELIMITER //
-- flag 2 lists every row, 1 inserts, 7 fetches SpecID, 5 updates SpecID, 4 deletes SpecID.
-- ResultId: 1 saved, 2 the name exists; for delete 0 deleted, 1 still referred to.
CREATE PROCEDURE sp_tbSpecification(IN flag INT, IN SpecID INT, IN SpecNm VARCHAR(100), IN SpecDescription VARCHAR(500),
    OUT ResultId INT, OUT OutParaID VARCHAR(150), OUT OutParaTable VARCHAR(150))
BEGIN
    DECLARE EXIT HANDLER FOR 1451 SET ResultId = 1;
    SET OutParaTable = 'tbSpecification';
    IF flag = 2 THEN
        SELECT s.SpecID, s.SpecNm, s.SpecDescription FROM tbSpecification s;
    ELSEIF flag = 7 THEN
        SELECT s.SpecID, s.SpecNm, s.SpecDescription FROM tbSpecification s WHERE s.SpecID = SpecID;
    ELSEIF flag = 1 AND EXISTS (SELECT 1 FROM tbSpecification s WHERE s.SpecNm = SpecNm) THEN
        SET ResultId = 2;
    ELSEIF flag = 1 THEN
        INSERT INTO tbSpecification (SpecNm, SpecDescription) VALUES (SpecNm, SpecDescription);
        SET ResultId = 1, OutParaID = LAST_INSERT_ID();
    ELSEIF flag = 5 AND EXISTS (SELECT 1 FROM tbSpecification s WHERE s.SpecNm = SpecNm AND s.SpecID <> SpecID) THEN
        SET ResultId = 2;
    ELSEIF flag = 5 THEN
        UPDATE tbSpecification s SET s.SpecNm = SpecNm, s.SpecDescription = SpecDescription WHERE s.SpecID = SpecID;
        SET ResultId = 1, OutParaID = SpecID;
    ELSEIF flag = 4 THEN
        DELETE FROM tbSpecification WHERE tbSpecification.SpecID = SpecID;
        SET ResultId = 0, OutParaID = SpecID;
    END IF;
END //
DELIMITER ;
CREATE USER IF NOT EXISTS 'specapp'@'localhost' IDENTIFIED BY 'specapp';
GRANT SELECT, INSERT, UPDATE, DELETE, EXECUTE ON specdb.* TO 'specapp'@'localhost';

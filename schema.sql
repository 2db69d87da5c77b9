CREATE DATABASE IF NOT EXISTS images_db;
CREATE TABLE IF NOT EXISTS images_db.images (
    id BIGINT AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(255) NOT NULL,
    type VARCHAR(255) NOT NULL,
    data LONGBLOB NOT NULL
);
CREATE USER IF NOT EXISTS 'uploadimages'@'localhost' IDENTIFIED BY 'uploadimages';
GRANT ALL PRIVILEGES ON images_db.* TO 'uploadimages'@'localhost';

-- Schema of the OCR cache database (ocr_cache.sdf); the build makes an empty one from it with sqlite3.
CREATE TABLE [File] (
	FileId			int PRIMARY KEY,
	FileNameDs		nvarchar(255),
	FilePathDs		nvarchar(1024),
	FileCacheText	ntext,
	FileCacheDt		datetime
);

CREATE TABLE FileCacheData (
	FileId					int,
	FileCacheDataTypeCd		int,
	FileCacheDataBlob		image,
	PRIMARY KEY ( FileId, FileCacheDataTypeCd )
);

CREATE TABLE NEXTIDENTIFIER (
	NEXTIDENTIFIERTABLENM	nvarchar(100) PRIMARY KEY,
	NEXTIDENTIFIERNR		int
);

CREATE TABLE [Empresa] (
	[EmpresaId] BIGINT NOT NULL PRIMARY KEY,
	[EmpresaCorreo] NVARCHAR(100) NOT NULL);
CREATE TABLE [PersonaJuridica] (
	[PersonaId] BIGINT NOT NULL PRIMARY KEY,
	[EmpresaNomComercial] NVARCHAR(100) NOT NULL);
CREATE TABLE [Parametros] (
	[ParametroNombre] NVARCHAR(40) NOT NULL PRIMARY KEY,
	[ParametroValor] NVARCHAR(256) NOT NULL);
CREATE TABLE [FECab] (
	[EmpresaId] BIGINT NOT NULL REFERENCES [Empresa],
	[FECabId] BIGINT NOT NULL,
	[FESerie] NVARCHAR(2) NOT NULL,
	[FENro] BIGINT NOT NULL,
	[FETotal] DECIMAL(17,2) NOT NULL,
	[FEAdenda] NVARCHAR(1000) NOT NULL,
	PRIMARY KEY ([EmpresaId], [FECabId]));
CREATE TABLE [MailMensaje] (
	[EmpresaId] BIGINT NOT NULL REFERENCES [Empresa],
	[MailMensajeId] BIGINT NOT NULL,
	[MailMensajeFrom] NVARCHAR(100) NOT NULL,
	[MailMensajeTo] NVARCHAR(1000) NOT NULL,
	[MailMensajeFechaHoraEnvio] DATETIME NOT NULL,
	[MailMensajeFechaHoraRecepcion] DATETIME NOT NULL,
	[MailMensajeEntradaSalida] NVARCHAR(1) NOT NULL,
	[MailMensajeProcesado] SMALLINT NOT NULL,
	[MailMensajeSubject] NVARCHAR(256) NOT NULL,
	[MailMensajeBodyHtml] NVARCHAR(4000) NOT NULL,
	[MailMensajeRefInterna] NVARCHAR(40) NOT NULL,
	[MailMensajeUniqueId] NVARCHAR(256) NOT NULL,
	[MailMensajeError] NVARCHAR(1000) NOT NULL,
	PRIMARY KEY ([EmpresaId], [MailMensajeId]));
CREATE TABLE [MailMensajeAdjuntos] (
	[EmpresaId] BIGINT NOT NULL,
	[MailMensajeId] BIGINT NOT NULL,
	[MailMensajeBodyAttachmentId] SMALLINT NOT NULL,
	[MailMensajeBodyAttachmentFile] NVARCHAR(1000) NOT NULL,
	[MailMensajeBodyAttachmentFileName] NVARCHAR(256) NOT NULL,
	[MailMensajeBodyAttachmentFileType] NVARCHAR(10) NOT NULL,
	PRIMARY KEY ([EmpresaId], [MailMensajeId], [MailMensajeBodyAttachmentId]),
	FOREIGN KEY ([EmpresaId], [MailMensajeId]) REFERENCES [MailMensaje]);

namespace launcher.Core
{
    // Texts shown in the error window and written to the log.
    internal static class ErrorCodes
    {
        public const string E_LAUNCHER_SETTINGS = "#14 Не найден файл settings.json.\nПереустановите лаунчер.";
        public const string E_LAUNCHER_ID = "#15 Неверный ID лаунчера.\nСвяжитесь с администрацией.";
        public const string E_LAUNCHER_API = "#16 Ошибка получения данных с сервера.\nПроверьте подключение к интернету.";
    }
}

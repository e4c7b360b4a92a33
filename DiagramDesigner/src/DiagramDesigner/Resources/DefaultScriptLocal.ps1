# Runs once in the Designer's local PowerShell session (console, expression checks).
$ErrorActionPreference = 'Continue'
$OutputEncoding = [System.Text.Encoding]::UTF8
